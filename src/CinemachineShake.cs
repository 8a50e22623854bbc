/*
 * Drives a decaying screen shake on the Cinemachine virtual camera on the same object. Callers
 * reach it through the static Instance and call ShakeCamera with a strength and a duration. Update
 * then lowers the Perlin noise amplitude linearly to zero over that duration.
 */
using Cinemachine;
using UnityEngine;

public class CinemachineShake : MonoBehaviour
{
    public static CinemachineShake Instance { get; private set; }

    private CinemachineVirtualCamera virtualCamera;
    private float shakeTimer;
    private float shakeTimerTotal;
    private float startingIntensity;

    void Awake()
    {
        // Instance holds whichever component ran Awake last.
        Instance = this;
        virtualCamera = GetComponent<CinemachineVirtualCamera>();
    }

    public void ShakeCamera(float intensity, float time)
	{
        CinemachineBasicMultiChannelPerlin cinemachineBasicMultiChannelPerlin=virtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        cinemachineBasicMultiChannelPerlin.m_AmplitudeGain = intensity;
        // The starting amplitude and total time are stored so Update can work out how far the fade
        // has progressed.
        startingIntensity = intensity;
        shakeTimerTotal = time;
        shakeTimer = time; 
    }
    private void Update()
    {
        if(shakeTimer > 0)
		{
            shakeTimer-=Time.deltaTime;
            CinemachineBasicMultiChannelPerlin cinemachineBasicMultiChannelPerlin = virtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            // The Lerp fraction is the share of time elapsed: intensity 5 over 1 s gives 2.5 after
            // 0.5 s. On the final tick the fraction goes past 1, and Mathf.Lerp clamps it, which
            // leaves exactly 0.
            cinemachineBasicMultiChannelPerlin.m_AmplitudeGain = Mathf.Lerp(startingIntensity, 0f, 1 - shakeTimer / shakeTimerTotal);
        }
    }
}
