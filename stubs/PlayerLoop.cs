// Stand-in for Unity's player loop, not the engine: a frame calls Start once, then Update, on each
// MonoBehaviour of the scene, found by name as the engine does.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        public static void RunFrame()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Call(behaviour, "Update");
            }

            foreach (GameObject gameObject in Object.destroyed)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                behaviours.RemoveAll(behaviour => behaviour.gameObject == gameObject);
            }
            Object.destroyed.Clear();
            Input.EndFrame();
        }

        // Empties the scene and the input, as loading a new scene does
        public static void NewScene()
        {
            behaviours.Clear();
            Object.destroyed.Clear();
            Input.mouseButtonsHeld.Clear();
            Input.EndFrame();
            Camera.main = null;
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            behaviour.GetType()
                .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
