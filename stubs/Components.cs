// Plain stand-in for Unity, its UI, scene manager and Input System, and Cinemachine, written for this
// project, not their code: an orthographic camera on an 800x600 screen, and components that only
// record what they are told (there is no renderer, sound device or other scene here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        private const float Width = 800f;
        private const float Height = 600f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        private Vector2 HalfView => new Vector2(orthographicSize * Width / Height, orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3((offset.x / HalfView.x + 1f) * Width / 2f, (offset.y / HalfView.y + 1f) * Height / 2f, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 offset = new Vector3((position.x * 2f / Width - 1f) * HalfView.x, (position.y * 2f / Height - 1f) * HalfView.y, position.z);
            return transform.position + offset;
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) => ScreenToWorldPoint(new Vector3(position.x * Width, position.y * Height, position.z));
    }

    public class Animator : Component
    {
        public string lastTrigger;
        private readonly Dictionary<string, float> floats = new();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public readonly List<AudioClip> played = new();

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int requestedScene = -1;

        /// <summary>
        /// Only records the index and returns nothing, whereas Unity starts loading that scene and
        /// returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => requestedScene = sceneBuildIndex;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private bool enabled;

        public void Enable() => enabled = true;

        public void Disable() => enabled = false;

        /// <summary>
        /// Reads the w, a, s, d keys through Input, whereas Unity reads the controls bound to the
        /// action. Any TValue other than Vector2 throws InvalidCastException.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 keys = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            return (TValue)(object)(enabled ? keys.normalized : Vector2.zero);
        }
    }
}

namespace Cinemachine
{
    using UnityEngine;

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public T GetCinemachineComponent<T>() where T : Component
        {
            return GetComponent<T>();
        }
    }

    public class CinemachineBasicMultiChannelPerlin : MonoBehaviour
    {
        public float m_AmplitudeGain;
    }
}
