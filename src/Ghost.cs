using UnityEngine;

/// <summary>
/// Spawns a copy of this object's current sprite every ghostDelay seconds while makeGhost is true.
/// Each copy is destroyed after one second.
/// </summary>
public class Ghost : MonoBehaviour
{
    public GameObject ghost;
    public bool makeGhost;
    private float ghostDelaySeconds;
    public float ghostDelay;
    // Start is called before the first frame update
    void Start()
    {
        ghostDelaySeconds = ghostDelay;
        makeGhost = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(makeGhost==true)
        {

            // The timer is not reset when makeGhost turns off, so the countdown picks up where it
            // stopped on the next dash.
            if(ghostDelaySeconds > 0)
            {
                ghostDelaySeconds -= Time.deltaTime;
            }
            else
            {
                GameObject obj = Instantiate(ghost, transform.position, transform.rotation);
                Sprite currentSprite = GetComponent<SpriteRenderer>().sprite;
                // Change the scale of the ghost to the parent scale
                obj.transform.localScale=transform.localScale;
                obj.GetComponent<SpriteRenderer>().sprite = currentSprite;
                ghostDelaySeconds = ghostDelay;
                Destroy(obj, 1f);
            }

        }
    }
}
