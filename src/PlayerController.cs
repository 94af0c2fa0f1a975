/*
 * First-person controller whose world can flip. Update either runs walking, jumping, collision
 * push-out, spike death and mouse look, or, while a two-second shift runs, animates the camera
 * through the flip. Static fields share the player's transform, camera, death and shift state with
 * doors, keys, visuals and music. A shift sets tstate, switches vstate and the LightSwitch shader
 * value halfway through, and applies state by rolling the body 180 degrees when the timer ends.
 */
using UnityEngine;
using Willow.Library;

public class PlayerController :  MonoBehaviour
{
	#region fields
	const float height = 0.65f;
	const float width = 0.1f;
	const float overshoot = 0.01f;
	
	const float speed = 2f;
	const float jump = 3f;
	const float gravity = 5f;

	const float stepup = 0.126f;
	
	public float verticalVelocity;
	float cameraRotation;

	public static Transform transform;
	public Transform camera;
	public static Transform Camera;

	public LayerMask groundMask;
	public LayerMask spikeMask;

	public static bool dead;
	/// <summary>
	/// state is the applied orientation, tstate the target and vstate the visual side, and each
	/// holds only 0 or 1.
	/// </summary>
	public static float state;
	public static float tstate;
	public static float vstate;
	float walkDist;
	
	public static bool grounded;

	Timer deathTimer = (Timer) 3f;
	Timer coyote = (Timer) 0.2f;
	Timer transitionTimer = (Timer) 2f;

	public PlaySFX deathNoise;

	public PlaySFX foot0SFX;
	public PlaySFX foot1SFX;
	public PlaySFX jumps;
	public PlaySFX land;

	float stepDist = 0.8f;
	#endregion

	void Start ()
	{
		transform = base.transform;
		Camera = camera;

		// Static fields outlive scene loads, so each level start clears them.
		dead = false;
		grounded = true;

		state = 0f;
		tstate = 0f;
		vstate = 0f;

		Shader.SetGlobalFloat ("LightSwitch", 0f);
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0))
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}
		
		if (dead)
		{
			return;
		}
		
		if (!transitionTimer.running)
		{
			if (tstate != state)
			{
				state = tstate;
				camera.localPosition = Vector3.up * height;
				// The roll flips transform.up, and negating the pitch keeps the view where the
				// camera's own 180-degree roll left it.
				transform.Rotate (0, 0, 180f);
				cameraRotation = -cameraRotation;
			}
			
			bool wasGrounded = grounded;
			// The ray reaches 0.66 from the eye, so ground up to 0.01 below the feet counts.
			grounded = Physics.Raycast (camera.position, -transform.up, out RaycastHit hitInfo, height + overshoot, groundMask);
			
			if (!wasGrounded && grounded)
				land.Play ();
			
			if (grounded)
			{
				// Restarted every grounded frame, so jumping stays allowed for 0.2 seconds after
				// leaving the ground.
				coyote.Start ();
			}
			
			if (Input.GetButtonDown ("Jump"))
			{
				if (grounded || coyote.running)
				{
					// Lifting by 0.0101, just past the overshoot, puts the ground beyond the 0.66
					// ray on the next frame.
					transform.position += transform.up * 0.0101f;
					verticalVelocity = jump;
					grounded = false;
					jumps.Play ();
				}
			}
			
			if (grounded)
			{
				transform.position = hitInfo.point;
				verticalVelocity = 0;
			}
			else
			{
				verticalVelocity -= gravity * Time.deltaTime;
				transform.position += transform.up * verticalVelocity * Time.deltaTime;
			}

			Vector3 dir = Extensions.Flatten (camera.forward).normalized * Input.GetAxisRaw ("Vertical") + camera.right * Input.GetAxisRaw ("Horizontal");

			transform.position += dir.normalized * Time.deltaTime * speed;

			if (grounded)
			{
				// The normalized direction's sqrMagnitude is 1 when moving and 0 when still, so at
				// speed 2 a step sounds every 0.4 seconds.
				walkDist += Time.deltaTime * speed * dir.normalized.sqrMagnitude;
				if (walkDist > stepDist)
				{
					walkDist -= stepDist;
					if (state == 0f)
						foot0SFX.Play ();
					else
						foot1SFX.Play ();
				}
			}
			
			//Right
			
			if (
				Physics.Raycast (camera.position, Vector3.right, out RaycastHit h1, width, groundMask) ||
				Physics.Raycast (transform.position + transform.up * stepup, Vector3.right, out h1, width, groundMask)
			)
			{
				// Rays at the eye and 0.126 above the feet test world axes, so a hit at 0.04
				// pushes the player back 0.06.
				transform.position -= Vector3.right * (width - h1.distance);
			}
			
			//Left
			
			if (
				Physics.Raycast (camera.position, Vector3.left, out h1, width, groundMask) ||
				Physics.Raycast (transform.position + transform.up * stepup, Vector3.left, out h1, width, groundMask)
			)
			{
				transform.position -= Vector3.left * (width - h1.distance);
			}
			
			//Forward
			
			if (
				Physics.Raycast (camera.position, Vector3.forward, out h1, width, groundMask) ||
				Physics.Raycast (transform.position + transform.up * stepup, Vector3.forward, out h1, width, groundMask)
			)
			{
				transform.position -= Vector3.forward * (width - h1.distance);
			}
			
			//Back
			
			if (
				Physics.Raycast (camera.position, Vector3.back, out h1, width, groundMask) ||
				Physics.Raycast (transform.position + transform.up * stepup, Vector3.back, out h1, width, groundMask)
			)
			{
				transform.position -= Vector3.back * (width - h1.distance);
			}
			
			//Up
			if (Physics.Raycast (camera.position, transform.up, out h1, width, groundMask))
			{
				transform.position -= transform.up * (width - h1.distance);
				// Only upward velocity is cancelled, so a falling player is unaffected.
				if (verticalVelocity > 0)
				{
					verticalVelocity = 0;
				}
			}
			
			// The box spans 0.2 by 0.65 by 0.2, is world-aligned and is centred halfway up the
			// body.
			if (
				Physics.CheckBox (transform.position + transform.up * height * 0.5f, new Vector3 (width, height * 0.5f, width), Quaternion.identity, spikeMask)
			)
			{
				dead = true;
				deathTimer.Start ();
				LevelManager.ReloadLevel ();
				deathNoise.Play ();
			}
			
			if (Input.GetButtonDown ("Restart"))
			{
				LevelManager.ReloadLevel ();
			}
			
			transform.Rotate (Vector3.up * Input.GetAxisRaw ("Mouse X"), Space.Self);
			cameraRotation += -Input.GetAxisRaw ("Mouse Y");
			cameraRotation = Mathf.Clamp (cameraRotation, -89f, 89f);
			camera.localRotation = Quaternion.Euler (cameraRotation, 0f, 0f);
			
			if (Input.GetKeyDown (KeyCode.LeftShift) && grounded)
			{
				transitionTimer.Start ();
				tstate = 1f - state;
				MusicManager.PlayShift (transitionTimer.duration, tstate);
			}
		}
		else
		{
			if (transitionTimer.time01 > 0.5f)
			{
				Shader.SetGlobalFloat ("LightSwitch", tstate);
				vstate = tstate;
			}
			
			// Eye height runs from 0.65 through 0 at the midpoint to -0.65, while the per-frame
			// roll adds up to 180 degrees over two seconds.
			camera.localPosition = Vector3.up * height * (transitionTimer.time01 * -2 + 1);
			camera.Rotate (Vector3.forward * 180f * (Time.deltaTime / transitionTimer.duration), Space.Self);
		}
	}
}
