/*
 * Drives one camera with three effects that Update runs each frame: a jitter shake, a damped glide
 * through a queue of target transforms towards a field-of-view goal, and a full-screen flash drawn
 * by the "Flasher" object. Shaking takes priority, so queued moves wait until it ends; the flash
 * runs alongside either. The flasher is looked up only inside the Instance getter, so Instance
 * must be read once before any flash method or Update uses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainCameraBehaviour : MonoBehaviour 
{
    private static MainCameraBehaviour m_Instance;

    public static MainCameraBehaviour Instance
    {
        get
        {
            if (null == m_Instance)
            {
                m_Instance = GameObject.FindObjectOfType(typeof(MainCameraBehaviour)) as MainCameraBehaviour;
				
				m_Flasher = GameObject.Find("Flasher");
				m_Flasher.renderer.enabled = true;
				m_Flasher.SetActive(false);
            }

            return m_Instance;
        }
    }
	
	public void RemoveLoadingShit()
	{
		m_Flasher.SetActive(false);
		m_Flasher.renderer.material.mainTexture = null;
	}
	
	void OnApplicationQuit()
	{
		m_Instance = null;
	}
	
	private bool m_IsInterpolating = false;
	
	
	private float m_MovementDamping = 12;
	private float m_RotationDamping = 10;
	
	private float m_GoalFov;
	
	private Queue<Transform> m_TransformQueue = new Queue<Transform>();
    
    public void MoveImmediate(Transform Trans, float aFov)
    {
        m_TransformQueue.Clear();
		
		transform.position = Trans.position;
		transform.rotation = Trans.rotation;
        camera.fieldOfView = aFov;
		
		m_IsInterpolating = false;
	}
	
	public void StartInterpolation(Transform aTrans)
	{
		m_TransformQueue.Clear();
		m_TransformQueue.Enqueue(aTrans);
		
		m_IsInterpolating = true;		
	}
	
	public void QueueInterpolation(Transform aTrans)
	{
		m_TransformQueue.Enqueue(aTrans);
		
		m_IsInterpolating = true;
	}
	
	public void SetFovInterpolation(float aFov)
	{
		m_GoalFov = aFov;
		m_IsInterpolating = true;
	}
	
	public bool IsDoneInterpolating()
	{
		return !m_IsInterpolating;
	}

	float shake_intensity = 0.0f; //shaking intensity
	float shake_decay = 0.0f; //decay of shaking
	Quaternion originRotation = new Quaternion(); // original rotation
	Vector3 m_Shake = Vector3.zero;

	public void Shake(float intensity = 0.25f, float decay = 0.8f)
	{
		originRotation = transform.rotation;
		shake_intensity = intensity;
		shake_decay = decay;	
	}
	
	public bool IsShaking()
	{
		return shake_intensity > 0;	
	}
	
	
	
	// Update is called once per frame
	void Update () 
    {
		// Shaking pauses while the time scale is zero. Intensity falls by the decay each second,
		// so the defaults 0.25 and 0.8 shake for about 0.31 seconds.
		if(shake_intensity > 0 && Time.timeScale > 0)
		{
			// Removing the previous offset before adding a new one keeps the jitter centred on the
			// starting position instead of drifting.
			transform.position -= m_Shake;
			m_Shake = Random.insideUnitSphere * shake_intensity;
			transform.position += m_Shake;
			transform.rotation = new Quaternion(originRotation.x + Random.Range(-shake_intensity, shake_intensity) * Time.deltaTime,
									originRotation.y + Random.Range(-shake_intensity, shake_intensity) * Time.deltaTime,
									originRotation.z + Random.Range(-shake_intensity, shake_intensity) * Time.deltaTime,
									originRotation.w + Random.Range(-shake_intensity, shake_intensity) * Time.deltaTime);
			shake_intensity -= shake_decay * Time.deltaTime;
			if(shake_intensity <= 0)
			{
				// The last offset is taken back so the camera ends where the shake began.
				transform.position -= m_Shake;
				m_Shake = Vector3.zero;
			}
		}
		else if(m_IsInterpolating)
		{
	        // With an empty queue the camera targets itself, so only the field of view moves. The
	        // lerp factor is a share of the remaining gap per frame: at 60 frames per second,
	        // 12/60 = 0.2, which gives an ease-out.
	        Transform target = m_TransformQueue.Count == 0 ? transform : m_TransformQueue.Peek();

	        transform.position = Vector3.Lerp(transform.position,
										  target.position,
	                                      Time.deltaTime * m_MovementDamping);
									  
	        transform.rotation = Quaternion.Lerp(transform.rotation,
												 target.rotation,
	                                             Time.deltaTime * m_RotationDamping);

	        camera.fieldOfView = Mathf.MoveTowards(camera.fieldOfView, m_GoalFov, 50*Time.deltaTime);

			
			// A target counts as reached within 0.01 degrees, 0.1 units and the FOV goal; the next
			// queued target then takes over, and interpolation ends after the last one.
			if(Quaternion.Angle(transform.rotation, target.rotation) < 0.01f)
			{
				if((transform.position - target.position).magnitude < 0.1 && Mathf.Approximately(camera.fieldOfView,m_GoalFov))
				{
					if(m_TransformQueue.Count != 0)
					{
						m_TransformQueue.Dequeue();
					}
	
					if (m_TransformQueue.Count == 0)
					{
						m_IsInterpolating = false;
					}
				}
			}
        }
		
		if(flashTime > 0)
		{
    		flashTime -= Time.deltaTime;
			if (flashTime <= 0)
			{
				m_Flasher.SetActive(false);
				oneWholeAlphaFlashFrame = false;
			}
			else
			{
				Color col = m_Flasher.renderer.material.color;
				
			    float a,b;
				// flashTime counts down, and alpha rises in the first half: with duration 1 and
				// max 1, halfFlashTime is 0.5, and at flashTime 0.8, a = 0.3 and b = (0.5 - 0.3) /
				// 0.5 = 0.4.
				if(flashTime > halfFlashTime)
				{
					a = flashTime - halfFlashTime;
					b = ((halfFlashTime-a)/halfFlashTime) * maxFlashAlpha;
				}
				else
				{
					// On the first frame of the second half full alpha is shown and that frame's
					// time is added back, so the peak holds one frame and ActivateBonusSwitch
					// turns true.
					if (oneWholeAlphaFlashFrame == false)
					{
						col.a = maxFlashAlpha;
						m_Flasher.renderer.material.color = col;
						oneWholeAlphaFlashFrame = true;
						flashTime += Time.deltaTime;
						return;
					}
					
					a = (halfFlashTime*2 - flashTime);
					b = ((flashTime )/ halfFlashTime) * maxFlashAlpha;
					
				}
				col.a = Mathf.Min(maxFlashAlpha, b);
				m_Flasher.renderer.material.color = col;
				
			}
		}
	}
	
	public bool ActivateBonusSwitch()
	{
		return oneWholeAlphaFlashFrame;
	}
	
	float   flashTime = 0.0f;
	float 	halfFlashTime = 0.0f;
	float 	maxFlashAlpha = 1f;
	bool	oneWholeAlphaFlashFrame = false;
	static GameObject m_Flasher;
	
	public void FlashScreen(float aDuration, Color color, float maxAlpha = 1f)
	{
		// A running flash is not restarted. Subtracting 1 from alpha makes an opaque colour start
		// transparent.
		if(flashTime > 0) return;
		m_Flasher.renderer.material.color = color;
		m_Flasher.renderer.material.color -= new Color(0,0,0,1);
		m_Flasher.SetActive(true);
		halfFlashTime 		= aDuration * 0.5f;
		flashTime 			= aDuration;
		maxFlashAlpha 		= maxAlpha;
		oneWholeAlphaFlashFrame = false;
	}
	
	public void StopFlash()
	{
		flashTime = 0f;
		oneWholeAlphaFlashFrame = false;
		m_Flasher.SetActive(false);
	}
	
}
