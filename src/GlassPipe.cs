/*
 * Breaks a glass pipe when the ball enters its trigger. The body is hidden and the collider turned
 * off, then crack particles from the default pool are parented to the pipe and placed every 2
 * units across its width.
 */
using UnityEngine;

public class GlassPipe : MonoBehaviour
{
    public float ScaleX { get; set; }
	
    private Collider2D _collider;
    private Transform _bodyTransform;

    void Awake()
    {
        _collider = GetComponent<Collider2D>();
        _bodyTransform = transform.Find("Body");
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == Welnora.Jump.GOTags.Ball)
        {
            Hide();

            PathologicalGames.SpawnPool pool = PathologicalGames.PoolManager.Pools[PoolType.Default.ToString()];
            float pipeWidth = Welnora.Jump.PipeScaler.PipeSaltrAssetWidthInUnits * ScaleX;

            // A width of 5 gives i < 2.5, so three particles at x -2.5, -0.5 and 1.5; a width
            // under 2 gives one particle at x 0.
            var xPos = pipeWidth < 2f ? 0f : -pipeWidth / 2;

            for (int i = 0; i < pipeWidth / 2; i++)
            {
                var glassParticleStart = pool.Spawn("GlassCrackParticle");
                glassParticleStart.parent = transform;
                glassParticleStart.localPosition = new Vector3(xPos, 0, 0);

                glassParticleStart.GetComponent<Welnora.Jump.GlassCrack>().Crack();
                xPos += 2;
            }
        }
    }

    void OnDespawned()
    {
        Reset();
    }

    void Reset()
    {
        _bodyTransform.gameObject.SetActive(true);
        _collider.enabled = false;
    }

    void Hide()
    {
        _bodyTransform.gameObject.SetActive(false);
        _collider.enabled = false;
    }
}
