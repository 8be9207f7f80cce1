/*
 * Counts a UI Text from one number to another. Play stores the range and per-second rate and
 * starts the run, then FixedUpdate advances the value, enlarging the object while counting and
 * restoring its scale when done.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberScroll : MonoBehaviour
{
    #region field
    private Text txt;
    private bool beginRun = false;
    private string append = string.Empty;
    private float duration = 0;
    private float scale = 1.2f;

    private float start = 0;
    private float end = 0;
    private float cur = 0;
    /// <summary>
    /// Value added per second, set by Play from the range and duration.
    /// </summary>
    private float unit = 0;
    private float counter = 0;
    #endregion

    // Use this for initialization
    void Start()
    {
        txt = gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (beginRun)
        {
            counter += Time.deltaTime;
            // Snaps exactly to end, since the summed steps may stop short of it or pass it.
            if (counter >= duration)
            {
                cur = end;
                beginRun = false;
                gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                cur += unit * Time.deltaTime;
                gameObject.transform.localScale = new Vector3(scale, scale, scale);
            }
            txt.text = ((int)cur).ToString() + append;


        }
    }

    public void Play(float start, float end, float duration, string appendStr = "")
    {
        this.start = start;
        this.end = end;
        this.duration = duration;
        cur = start;
        // For example, Play(0, 100, 2) gives 50 per second, so the text reads "50" plus the suffix
        // after about one second. With duration 0, the first step already has counter >= 0 and
        // jumps straight to end.
        unit = (end - start) / duration;
        append = appendStr;
        counter = 0;
        beginRun = true;
    }
}
