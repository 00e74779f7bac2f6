/*
 * Turns one jet's stat block and its upgrade levels into flight values in world units. Upgrade
 * levels come from SetUpgrades and count as 0 until it is called. Each bonus is the level times
 * that stat's per-level percent. Speeds are converted from km/h to units per second through
 * kmPerUnit, and UnitPerSecondsToKmh converts back for display.
 */
using UnityEngine;

public class JetConfigurator : MonoBehaviour
{
    #region Serializable properties

    [SerializeField] private ConfigData.JetStats stats;

    // One world unit is one metre
    [SerializeField] private float kmPerUnit = 0.001f;

    #endregion Serializable properties

    #region Private properties

    /// <summary>
    /// While this is null, every level getter returns 0, so all results equal the base stats.
    /// </summary>
    private JetUpgrades upgrades;

    #endregion Private properties

    #region Upgrades

    /// <summary>
    /// GameInstancesManager calls this on a spawned player jet, and HangarSceneController calls it
    /// on the shown hangar model.
    /// </summary>
    public void SetUpgrades(JetUpgrades upgrades)
    {
        this.upgrades = upgrades;
    }

    private int GetSpeedLevel()
    {
        return upgrades != null ? upgrades.speedLevel : 0;
    }

    private int GetControlLevel()
    {
        return upgrades != null ? upgrades.controlLevel : 0;
    }

    private int GetAcelerationLevel()
    {
        return upgrades != null ? upgrades.acelerationLevel : 0;
    }

    public int GetSpeedUpgradeBonusPercent()
    {
        return GetSpeedLevel() * stats.speedBonusPercentPerLevel;
    }

    public int GetControlUpgradeBonusPercent()
    {
        return GetControlLevel() * stats.controlBonusPercentPerLevel;
    }

    public int GetAcelerationUpgradeBonusPercent()
    {
        return GetAcelerationLevel() * stats.acelerationBonusPercentPerLevel;
    }

    /// <summary>
    /// Returns true while the level is below maxUpgradeLevel. With the default of 5, levels 0 to 4
    /// allow one more upgrade.
    /// </summary>
    public bool CanUpgradeSpeed()
    {
        return GetSpeedLevel() < stats.maxUpgradeLevel;
    }

    public bool CanUpgradeControl()
    {
        return GetControlLevel() < stats.maxUpgradeLevel;
    }

    public bool CanUpgradeAceleration()
    {
        return GetAcelerationLevel() < stats.maxUpgradeLevel;
    }

    #endregion Upgrades

    #region Stats

    public int GetBasicMaxSpeedKmh()
    {
        return stats.maxSpeedKmh;
    }

    /// <summary>
    /// Uses integer math that truncates. For example, 1200 km/h at speed level 3 with 5% per level
    /// gives 15%, and 1200 * 15 / 100 = 180.
    /// </summary>
    public int GetSpeedUpgradeBonusKmh()
    {
        return stats.maxSpeedKmh * GetSpeedUpgradeBonusPercent() / 100;
    }

    public float GetMinSpeedUnitPerSeconds()
    {
        return KmhToUnitPerSeconds(stats.minSpeedKmh);
    }

    /// <summary>
    /// The bonus is added before conversion. For example, 1200 + 180 = 1380 km/h, and 1380 / 3600 /
    /// 0.001 ≈ 383.3 units per second.
    /// </summary>
    public float GetMaxSpeedUnitPerSeconds()
    {
        return KmhToUnitPerSeconds(GetBasicMaxSpeedKmh() + GetSpeedUpgradeBonusKmh());
    }

    /// <summary>
    /// For example, 200 km/h per second gives about 55.6 units per second squared, and level 2 at
    /// 10% per level scales that by 1.2 to about 66.7. Deceleration is scaled by the same
    /// acceleration level.
    /// </summary>
    public float GetAcelerationUnitPerQuadSeconds()
    {
        return KmhToUnitPerSeconds(stats.acelerationKmh) * (1f + GetAcelerationUpgradeBonusPercent() / 100f);
    }

    public float GetDecelerationUnitPerQuadSeconds()
    {
        return KmhToUnitPerSeconds(stats.decelerationKmh) * (1f + GetAcelerationUpgradeBonusPercent() / 100f);
    }

    /// <summary>
    /// Mobility is not unit-converted, only scaled by the control bonus; for example, 10 at control
    /// level 3 becomes 13.
    /// </summary>
    public float GetMobilityVert()
    {
        return stats.mobilityVert * (1f + GetControlUpgradeBonusPercent() / 100f);
    }

    public float GetMobilityHor()
    {
        return stats.mobilityHor * (1f + GetControlUpgradeBonusPercent() / 100f);
    }

    public bool HaveLoop()
    {
        return stats.haveLoop;
    }

    public bool HaveFlares()
    {
        return stats.haveFlares;
    }

    #endregion Stats

    #region Conversions

    public float UnitToKm(float units)
    {
        return units * kmPerUnit;
    }

    /// <summary>
    /// Rounds to the nearest whole km/h, so 383.33 units per second gives 383.33 * 0.001 * 3600 =
    /// 1380.
    /// </summary>
    public int UnitPerSecondsToKmh(float unitsPerSecond)
    {
        return Mathf.RoundToInt(unitsPerSecond * kmPerUnit * 3600f);
    }

    /// <summary>
    /// This is the inverse of UnitPerSecondsToKmh. kmPerUnit must be nonzero because it is the
    /// divisor.
    /// </summary>
    private float KmhToUnitPerSeconds(float kmh)
    {
        return kmh / 3600f / kmPerUnit;
    }

    #endregion Conversions
}
