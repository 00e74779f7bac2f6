/*
 * Serializable stat block for one jet, read by JetConfigurator: speeds in km/h, and bonuses as
 * whole percentages per upgrade level.
 */
using System;

namespace ConfigData
{
    [Serializable]
    public class JetStats
    {
        public int minSpeedKmh = 300;
        public int maxSpeedKmh = 1200;

        // km/h gained (lost) per second
        public float acelerationKmh = 200f;
        public float decelerationKmh = 150f;

        // lateral units per second
        public float mobilityVert = 10f;
        public float mobilityHor = 10f;

        public bool haveLoop;
        public bool haveFlares;

        /// <summary>
        /// Upgrade levels run from 0 up to this value.
        /// </summary>
        public int maxUpgradeLevel = 5;
        public int speedBonusPercentPerLevel = 5;
        public int controlBonusPercentPerLevel = 10;
        public int acelerationBonusPercentPerLevel = 10;
    }
}
