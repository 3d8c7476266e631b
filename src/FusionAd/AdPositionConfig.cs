/*
 * Serializable settings for ad placements: a position config holds flags and a display interval,
 * plus an array of ad keys ranked by priority and weight.
 */
using UnityEngine;

namespace FusionAd {
    [System.Serializable]
    public class AdPositionConfig {
        public int enable;
        public int style;
        public int load_type;
        public int display_interval;
        public AdKeyConfig[] ads;
    }

    [System.Serializable]
    public class AdKeyConfig {
        public int ad_network;
        public string key;
        public int priority;
        public int weight;
        public int key_style;

        /// <summary>
        /// Leaves weight and key_style at zero.
        /// </summary>
        public AdKeyConfig(int network, string key, int priority) {
            this.ad_network = network;
            this.key = key;
            this.priority = priority;
        }

        /// <summary>
        /// A value other than 1 or 2 matches neither network check.
        /// </summary>
        public bool IsFaceBook() {
            return ad_network == 1;
        }

        public bool IsAdmob() {
            return ad_network == 2;
        }
    }
}
