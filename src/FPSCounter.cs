/*
 * Averages frames over windows of at least one second and shows the result as a label near the
 * bottom-right corner of the screen.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	const float updateTime = 1f;	
	float frames;
	float time;
	
	string fps = string.Empty;
	
	Rect label;

	void Start()
	{
		label = new Rect(Screen.width - 100, Screen.height - 45, 100, 20);
	}
	
	void Update()
	{
		time += Time.deltaTime;
			
		if ( time >= updateTime ) {
			// For example, 61 frames over 1.01 s shows "FPS: 60.40".
			fps = "FPS: " + ( frames / time ).ToString( "f2" );
			
			time = 0;
			frames = 0;
		}
				
		frames++;		
	}


	
	void OnGUI()
	{
		GUI.Label(label, fps);
	}
}
