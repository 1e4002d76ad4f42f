using System;
using System.Globalization;
using System.IO;
using RALMEREL;
using UnityEngine;

namespace ZALBEREX
{
    /// <summary>
    /// The component the engine starts. It reads the player's command line:
    /// -design &lt;file&gt; (the design JSON), -output &lt;file&gt; (where the drawing goes) and
    /// -pixels &lt;spacing&gt; (the spacing that DrawAllPoints walks along an edge).
    /// </summary>
    public class CommandLine : MonoBehaviour
    {
        public float cabTime;

        void Start()
        {
            string design = null;
            string[] args = Environment.GetCommandLineArgs();
            for (int i = 0; i + 1 < args.Length; i++)
            {
                switch (args[i])
                {
                    case "-design":
                        design = args[i + 1];
                        break;
                    case "-output":
                        CAD_Geometry.FilePath = args[i + 1];
                        break;
                    case "-pixels":
                        float.TryParse(args[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float pixels);
                        PlayerPrefs.SetFloat("pixels", pixels);
                        break;
                }
            }
            // DrawAllPoints never ends without a positive spacing.
            if (PlayerPrefs.GetFloat("pixels") <= 0)
            {
                Debug.LogError("-pixels must be given a positive spacing");
                Application.Quit();
                return;
            }
            new RalmeRelModel().Load(File.ReadAllText(design), this);
        }

        /// <summary>
        /// Seconds since the player started.
        /// </summary>
        public float TimeCalculate()
        {
            return (float)(DateTime.Now - System.Diagnostics.Process.GetCurrentProcess().StartTime).TotalSeconds;
        }
    }
}
