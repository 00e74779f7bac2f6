/// <summary>
/// Events reported as special messages; enemiesRouted shares enemyDestroyedWithMachineGun's value.
/// </summary>
public enum GameModeSpecialEvents
{
    misilleDodge,
    enemyDestroyed,
    enemyDestroyedWithMachineGun,
    enemiesRouted = enemyDestroyedWithMachineGun
}
