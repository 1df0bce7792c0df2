[System.Serializable]
public class ParticleController : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform SmokePrefab;
    public UnityEngine.Camera m_Camera2D;
    public float ParticleFrequency;
    public int ParticleCount;
    private System.Collections.Generic.List<UnityEngine.Transform> ParticleList = new System.Collections.Generic.List<UnityEngine.Transform>();
    private int CurrentParticle;
    private int MaxCurrentParticleZ = 200;
    private int BaseCurrentParticleZ = 100;
    private int CurrentParticleZ;
    public int CurrentAnim;

    public ParticleController ()
    {
        // The Z counter starts at the base value, not at 0.
        CurrentParticleZ = BaseCurrentParticleZ;
    }

    public virtual void Awake ()
    {
        CurrentParticle = 0;
    }

    public virtual void IncrementCurrentParticleZ ()
    {
        // Cycles 100 through 200 inclusive (101 values): 199 becomes 200, then 200 wraps back to
        // 100.
        CurrentParticleZ = CurrentParticleZ < MaxCurrentParticleZ ? CurrentParticleZ + 1 : BaseCurrentParticleZ;
    }

    public virtual void IncrementCurrentParticle ()
    {
        // Wraps to 0 after the last list index. With 3 entries the sequence is 0, 1, 2, 0. With an
        // empty list it stays 0.
        CurrentParticle = CurrentParticle + 1 <= ParticleList.Count - 1 ? CurrentParticle + 1 : 0;
    }

    /// <summary>
    /// Places a smoke particle every ParticleFrequency along the stroke, from the previous to the
    /// current screen position. New particles are made until there are ParticleCount; after that the
    /// oldest is moved in turn. Each one stands one step deeper than the last.
    /// </summary>
    public virtual void Emit (UnityEngine.Vector2 PreviousMousePosition, UnityEngine.Vector2 CurrentMousePosition)
    {
        var stroke = CurrentMousePosition - PreviousMousePosition;
        var length = stroke.magnitude;
        for (var distance = 0f; distance < length; distance += ParticleFrequency) {
            UnityEngine.Transform particle;
            if (ParticleList.Count < ParticleCount) {
                particle = UnityEngine.Object.Instantiate(SmokePrefab);
                ParticleList.Add(particle);
            } else {
                particle = ParticleList[CurrentParticle];
                IncrementCurrentParticle();
            }
            var screenPosition = PreviousMousePosition + stroke * (distance / length);
            particle.position = m_Camera2D.ScreenToWorldPoint(new UnityEngine.Vector3(screenPosition.x, screenPosition.y, CurrentParticleZ));
            IncrementCurrentParticleZ();
        }
    }
}
