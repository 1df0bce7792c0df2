using UnityEngine;

public class BackToMenuConfirmationDisplay : MonoBehaviour
{
}
