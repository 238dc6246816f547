// Stand-in for DoozyUI: UI elements that show and hide, and UI sounds written to standard output.
using System;
using UnityEngine;

namespace DoozyUI
{
    /// <summary>Shown while its GameObject is active.</summary>
    public class UIElement : MonoBehaviour
    {
        /// <summary>For the host part: what the scene wires to the element being shown.</summary>
        public Action onShow;

        public void Show(bool instantAction)
        {
            gameObject.SetActive(true);
            onShow?.Invoke();
        }

        public void Hide(bool instantAction) => gameObject.SetActive(false);
    }

    public static class UIManager
    {
        public static class Soundy
        {
            public static float masterVolume = 1;
        }

        /// <summary>Silent while the master volume is 0.</summary>
        public static void PlaySound(string soundName)
        {
            if (Soundy.masterVolume != 0) Console.WriteLine("Sound " + soundName);
        }
    }
}
