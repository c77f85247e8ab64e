using UnityEngine;

/// <summary>
/// Shows the average frame rate over each updateInterval in a GUIText near the top right.
/// </summary>
public class FPS : MonoBehaviour
{
    public float updateInterval = 0.1f;
	
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
 
    public void Start()
    {
        // Without a GUIText the script disables itself so Update never touches a missing
        // component.
        if( !guiText )
        {
            print ("FramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }

        guiText.enabled = true;

        Vector2 offset = guiText.pixelOffset;
        // Dividing by 2.5 moves the text 40% of the screen size from its anchor, e.g. 400 px on a
        // 1000 px wide screen.
        offset.x += Screen.width/2.5f;  // this sets the position on the x axis.
        guiText.pixelOffset = offset;

        offset = guiText.pixelOffset;
        offset.y += Screen.height/2.5f;  // this sets the position on the y axis.
        guiText.pixelOffset = offset;
		
        // Set the timeleft to our set update interval
        timeleft = updateInterval;  
    }
 
    // Update just stores our total frame rates then counts up our used frames to 
    void Update()
    {	
        // Count down our pre-set time until next update
        timeleft -= Time.deltaTime;
        // Here we accumulate our "frame speed" by adding our time ratio times the overall frame number
        // "Frames drawn over time ratio" (1/deltaTime) * timeScale
        // TimeScale is used for pause feature, any default update is 1
        accum += Time.timeScale/Time.deltaTime;
        
        // Count up our frames
        ++frames;
		
        // Check to see if we are ready for the update
        if( timeleft <= 0.0f )
        {
            // Display the FPS
            guiText.text = "" + (accum/frames).ToString("f2");
            // Reset time to the update interval
            timeleft = updateInterval;
            // Reset speed to zero
            accum = 0;
            // Reset frames to zero
            frames = 0;
        }
    }
}
