/*
 * Runs the coroutines that MenuScript starts when shop, rate and Tapjoy buttons are pressed, and
 * when a tap-points reward arrives. Each routine is a pair of classes. The outer class keeps the
 * MenuScript and gives out a fresh Enumerator each time it is enumerated. That enumerator's
 * MoveNext works in two steps chosen by _state: a first step of feedback or bookkeeping that ends
 * by yielding a WaitForSeconds, then, once Unity resumes it after the wait, the button's real
 * action. All the routines read and write state on the shared MenuScript: m_UIManager.blockInput,
 * m_eNextMenuState, the shop and Tapjoy widgets and m_iReceivedTapJoySparks.
 */
using System;

public partial class MenuScript : DTMonoBehaviour
{
    /// <summary>
    /// Free-sparks shop button: after the press delay it leaves the shop for the Tapjoy menu by
    /// storing the next state and starting the shop menu's move coroutine.
    /// </summary>
    internal sealed class PressFreeSparksButtonRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        /// <summary>
        /// The MenuScript this routine acts on; it is handed unchanged to every Enumerator created
        /// below.
        /// </summary>
        internal MenuScript self;
        public PressFreeSparksButtonRoutine(MenuScript self_) {
            this.self = self_;
        }
        /// <summary>
        /// Builds a new Enumerator on every call, so each enumeration starts again at the press
        /// step instead of sharing progress with an earlier one.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.PressFreeSparksButtonRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Same MenuScript as the outer class; all effects of MoveNext go through it.
            /// </summary>
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            /// <summary>
            /// For example, on the first call _state is neither 1 nor 2, so control falls past the
            /// switch. It gives press feedback and returns Yield(2, wait), which hands Unity a
            /// ButtonWaitTime wait and marks step 2. After the wait, case 2 runs the action,
            /// YieldDefault(1) marks the routine done, and false ends the coroutine. Any later call
            /// lands on case 1 and returns false again.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        // m_eNextMenuState is set before MoveMenuShop(false) is started, so the
                        // new state is already in place when that coroutine begins.
                        self.m_eNextMenuState = MenuState.Tapjoy;
                        self.StartCoroutine_Auto(self.MoveMenuShop(false));
                        YieldDefault(1);
                        return false;
                }
                Game.Instance.PlayButtonSound();
                // UI input is blocked from the moment of the press. This routine never sets it
                // back to false.
                self.m_UIManager.blockInput = true;
                Game.Instance.DoButtonScaleBump(self.m_ShopFreeSparksButton, 1f);
                // The button bump and sound play during this wait, and the action in case 2 only
                // happens after it.
                return Yield(2, new UnityEngine.WaitForSeconds(MenuScript.ButtonWaitTime));
            }
        }
    }

    /// <summary>
    /// Small-bundle purchase button: after the press delay it locks the shop, shows a "Contacting
    /// server..." message with a spinner and starts the store request for the current Android
    /// platform.
    /// </summary>
    [System.Serializable]
    internal sealed class PressBundle1ButtonRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal MenuScript self;
        public PressBundle1ButtonRoutine(MenuScript self_) {
            this.self = self_;
        }
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.PressBundle1ButtonRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            /// <summary>
            /// Press step and wait are the same as in the other button routines; case 2 holds the
            /// purchase start.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        // Shop buttons are disabled and the server message with its load icon is
                        // shown before the store call, so the waiting UI is up before any purchase
                        // callback can arrive.
                        self.EnableShopButtons(false);
                        self.m_ServerMessage.gameObject.SetActive(true);
                        self.m_ServerMessage.Text = "Contacting server...";
                        self.m_ServerMessageLoadIcon.SetActive(true);
                        // Only AndroidPlatform.Google takes the Google path; every other platform
                        // value goes to the Amazon branch.
                        if (Game.Instance.m_AndroidPlatform == AndroidPlatform.Google) {
                            // The result comes back through self.onPurchaseBundle1, which is
                            // passed as the callback for the "smallbundle" product.
                            IAP.purchaseConsumableProduct("smallbundle", self.onPurchaseBundle1);
                        } else {
                            // On the Amazon path, this step sends only an item data request for
                            // the single bundle ID; it does not buy anything.
                            AmazonIAP.initiateItemDataRequest(new string[] {self.m_AmazonBoostBundleID});
                            // m_fAmazonTimeOut is set to 3 right after the request is sent, so the
                            // timeout starts at the moment the request goes out.
                            self.m_fAmazonTimeOut = 3;
                        }
                        YieldDefault(1);
                        return false;
                }
                Game.Instance.PlayButtonSound();
                self.m_UIManager.blockInput = true;
                Game.Instance.DoButtonScaleBump(self.m_ShopBundle1Button, 1f);
                return Yield(2, new UnityEngine.WaitForSeconds(MenuScript.ButtonWaitTime));
            }
        }

    }

    /// <summary>
    /// Medium-bundle purchase button: the same flow as the small bundle, with the "mediumbundle"
    /// product, the onPurchaseBundle2 callback and m_AmazonAwesomeBundleID.
    /// </summary>
    [System.Serializable]
    internal sealed class PressBundle2ButtonRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal MenuScript self;
        public PressBundle2ButtonRoutine(MenuScript self_) {
            this.self = self_;
        }
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.PressBundle2ButtonRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            /// <summary>
            /// Identical in structure to the small-bundle MoveNext; only the product name,
            /// callback, Amazon ID and bumped button differ.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        self.EnableShopButtons(false);
                        self.m_ServerMessage.gameObject.SetActive(true);
                        self.m_ServerMessage.Text = "Contacting server...";
                        self.m_ServerMessageLoadIcon.SetActive(true);
                        if (Game.Instance.m_AndroidPlatform == AndroidPlatform.Google) {
                            // The result is reported through onPurchaseBundle2, so that callback
                            // must handle the "mediumbundle" product.
                            IAP.purchaseConsumableProduct("mediumbundle", self.onPurchaseBundle2);
                        } else {
                            AmazonIAP.initiateItemDataRequest(new string[] {self.m_AmazonAwesomeBundleID});
                            self.m_fAmazonTimeOut = 3;
                        }
                        YieldDefault(1);
                        return false;
                }
                Game.Instance.PlayButtonSound();
                self.m_UIManager.blockInput = true;
                Game.Instance.DoButtonScaleBump(self.m_ShopBundle2Button, 1f);
                return Yield(2, new UnityEngine.WaitForSeconds(MenuScript.ButtonWaitTime));
            }
        }

    }

    /// <summary>
    /// Large-bundle purchase button: the same flow again, with the "bigbundle" product, the
    /// onPurchaseBundle3 callback and m_AmazonEpicBundleID.
    /// </summary>
    [System.Serializable]
    internal sealed class PressBundle3ButtonRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal MenuScript self;
        public PressBundle3ButtonRoutine(MenuScript self_) {
            this.self = self_;
        }
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.PressBundle3ButtonRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            public override bool MoveNext()
            {
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        self.EnableShopButtons(false);
                        self.m_ServerMessage.gameObject.SetActive(true);
                        self.m_ServerMessage.Text = "Contacting server...";
                        self.m_ServerMessageLoadIcon.SetActive(true);
                        // Any platform other than Google falls through to the Amazon request and
                        // sets the 3 timeout, the same as the other bundles.
                        if (Game.Instance.m_AndroidPlatform == AndroidPlatform.Google) {
                            IAP.purchaseConsumableProduct("bigbundle", self.onPurchaseBundle3);
                        } else {
                            AmazonIAP.initiateItemDataRequest(new string[] {self.m_AmazonEpicBundleID});
                            self.m_fAmazonTimeOut = 3;
                        }
                        YieldDefault(1);
                        return false;
                }
                Game.Instance.PlayButtonSound();
                self.m_UIManager.blockInput = true;
                Game.Instance.DoButtonScaleBump(self.m_ShopBundle3Button, 1f);
                return Yield(2, new UnityEngine.WaitForSeconds(MenuScript.ButtonWaitTime));
            }
        }

    }

    /// <summary>
    /// "No" on the rate prompt: after the press delay it unblocks input and hides the rate panel.
    /// </summary>
    [System.Serializable]
    internal sealed class PressRateNoButtonRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal MenuScript self;
        public PressRateNoButtonRoutine(MenuScript self_) {
            this.self = self_;
        }
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.PressRateNoButtonRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            public override bool MoveNext()
            {
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        // Input is unblocked here because this routine blocked it on the press;
                        // without this step the menu would stay unresponsive after the panel
                        // closes.
                        self.m_UIManager.blockInput = false;
                        self.m_RatePanel.SetActive(false);
                        YieldDefault(1);
                        return false;
                }
                Game.Instance.PlayButtonSound();
                self.m_UIManager.blockInput = true;
                Game.Instance.DoButtonScaleBump(self.m_RateNoButton, 1f);
                return Yield(2, new UnityEngine.WaitForSeconds(MenuScript.ButtonWaitTime));
            }
        }

    }

    /// <summary>
    /// "Yes" on the rate prompt: after the press delay it unblocks input and opens the app's store
    /// page in the system browser or store app.
    /// </summary>
    [System.Serializable]
    internal sealed class PressRateYesButtonRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal MenuScript self;
        public PressRateYesButtonRoutine(MenuScript self_) {
            this.self = self_;
        }
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.PressRateYesButtonRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            public override bool MoveNext()
            {
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        // Unlike the "No" routine, this one leaves m_RatePanel active when it
                        // opens the page.
                        self.m_UIManager.blockInput = false;
                        UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ninjayubi");
                        YieldDefault(1);
                        return false;
                }
                Game.Instance.PlayButtonSound();
                self.m_UIManager.blockInput = true;
                Game.Instance.DoButtonScaleBump(self.m_RateYesButton, 1f);
                return Yield(2, new UnityEngine.WaitForSeconds(MenuScript.ButtonWaitTime));
            }
        }

    }

    /// <summary>
    /// Handles a received tap-points reward. It credits and saves m_iReceivedTapJoySparks at once,
    /// shows a success message for one second, and then reveals the amount and re-enables the
    /// Tapjoy buttons.
    /// </summary>
    [System.Serializable]
    internal sealed class TapPointsResponseRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal MenuScript self;
        public TapPointsResponseRoutine(MenuScript self_) {
            this.self = self_;
        }
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.TapPointsResponseRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            public override bool MoveNext()
            {
                // Unlike the button routines, the first step banks the reward rather than bumping
                // a button, and it waits a fixed 1f instead of ButtonWaitTime.
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        Game.Instance.PlayBuySound();
                        self.m_TapjoyReward.gameObject.SetActive(true);
                        // Concatenating with string.Empty turns the count into text; a count of
                        // 25, for example, shows as "25".
                        self.m_TapjoyReward.Text = string.Empty + self.m_iReceivedTapJoySparks;
                        self.m_TapjoySpark.SetActive(true);
                        // The Tapjoy buttons and input are released together, so the player can
                        // act again only once the amount is shown.
                        self.EnableTapjoyButtons(true);
                        self.m_UIManager.blockInput = false;
                        // The count is cleared only after it has been added and displayed. A later
                        // run that gets no new value then adds and shows 0 instead of repeating
                        // this amount.
                        self.m_iReceivedTapJoySparks = 0;
                        YieldDefault(1);
                        return false;
                }
                // The score is saved and prefs are flushed before the delay, so the reward is
                // already stored while the message is showing.
                Game.Instance.m_ScoreManager.AddToScore(self.m_iReceivedTapJoySparks, 1);
                Game.Instance.m_ScoreManager.SaveScore();
                CodeStage.AntiCheat.PlayerPrefsObscured.Save();
                Game.Instance.PlayButtonSound();
                self.m_TapjoyMessage.Text = "You got free sparks!";
                // The spinner is hidden during the wait, while the reward amount and spark icon
                // stay hidden until case 2 shows them.
                self.m_TapjoyLoadIcon.SetActive(false);
                return Yield(2, new UnityEngine.WaitForSeconds(1f));
            }
        }

    }

    /// <summary>
    /// Tapjoy retry button: after the press delay it resets the Tapjoy panel to a waiting state and
    /// asks for the current tap points again.
    /// </summary>
    [System.Serializable]
    internal sealed class PressRetryButtonRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal MenuScript self;
        public PressRetryButtonRoutine(MenuScript self_) {
            this.self = self_;
        }
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.PressRetryButtonRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            public override bool MoveNext()
            {
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        // Buttons, reward text and spark are hidden before getTapPoints is called,
                        // so the panel already shows "Contacting Server..." when a response
                        // arrives.
                        self.EnableTapjoyButtons(false);
                        self.m_TapjoyMessage.Text = "Contacting Server...";
                        self.m_TapjoyLoadIcon.SetActive(true);
                        self.m_TapjoyReward.gameObject.SetActive(false);
                        self.m_TapjoySpark.SetActive(false);
                        TapjoyAndroid.getTapPoints();
                        YieldDefault(1);
                        return false;
                }
                Game.Instance.PlayButtonSound();
                self.m_UIManager.blockInput = true;
                // The bump targets the button's gameObject, since m_TapjoyRetryButton is passed
                // through .gameObject rather than directly, unlike the shop buttons.
                Game.Instance.DoButtonScaleBump(self.m_TapjoyRetryButton.gameObject, 1f);
                return Yield(2, new UnityEngine.WaitForSeconds(MenuScript.ButtonWaitTime));
            }
        }

    }

    /// <summary>
    /// Offer-wall button: after the press delay it puts the Tapjoy panel into its waiting state,
    /// records that Tapjoy was accessed and opens the offer wall.
    /// </summary>
    [System.Serializable]
    internal sealed class PressShowOfferWallButtonRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal MenuScript self;
        public PressShowOfferWallButtonRoutine(MenuScript self_) {
            this.self = self_;
        }
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.PressShowOfferWallButtonRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            public override bool MoveNext()
            {
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        self.EnableTapjoyButtons(false);
                        self.m_TapjoyMessage.Text = "Contacting Server...";
                        self.m_TapjoyLoadIcon.SetActive(true);
                        self.m_TapjoyReward.gameObject.SetActive(false);
                        self.m_TapjoySpark.SetActive(false);
                        // m_bAccessedTapjoy is set before showOffers is called, so the flag is
                        // already true by the time the offer wall opens.
                        self.m_bAccessedTapjoy = true;
                        TapjoyAndroid.showOffers();
                        YieldDefault(1);
                        return false;
                }
                Game.Instance.PlayButtonSound();
                self.m_UIManager.blockInput = true;
                Game.Instance.DoButtonScaleBump(self.m_TapjoyShowOfferWallButton.gameObject, 1f);
                return Yield(2, new UnityEngine.WaitForSeconds(MenuScript.ButtonWaitTime));
            }
        }

    }

    /// <summary>
    /// Tapjoy back button: after the press delay it returns to the shop by storing the next state
    /// and starting the Tapjoy menu's move coroutine.
    /// </summary>
    [System.Serializable]
    internal sealed class PressTapjoyBackButtonRoutine : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal MenuScript self;
        public PressTapjoyBackButtonRoutine(MenuScript self_) {
            this.self = self_;
        }
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new MenuScript.PressTapjoyBackButtonRoutine.Enumerator(this.self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal MenuScript self;
            public Enumerator(MenuScript self_) {
                this.self = self_;
            }
            public override bool MoveNext()
            {
                switch (_state) {
                    case 1:
                        return false;
                    case 2:
                        // This mirrors the free-sparks routine: Shop is stored as the next state
                        // before MoveMenuTapjoy(false) starts, so the state is set when the move
                        // begins.
                        self.m_eNextMenuState = MenuState.Shop;
                        self.StartCoroutine_Auto(self.MoveMenuTapjoy(false));
                        YieldDefault(1);
                        return false;
                }
                Game.Instance.PlayButtonSound();
                // Input is blocked here and is not cleared anywhere in this routine.
                self.m_UIManager.blockInput = true;
                Game.Instance.DoButtonScaleBump(self.m_TapjoyBackButton.gameObject, 1f);
                return Yield(2, new UnityEngine.WaitForSeconds(MenuScript.ButtonWaitTime));
            }
        }

    }
}
