/*
 * A LivingThing whose damage handling, after the base behaviour, also deactivates its linked
 * spawner and every enemy it spawned.
 */
using UnityEngine;

public class LivingThing_Master : LivingThing
{
    public EnemySpawn enemySpawn;

    public override void Update()
    {
        base.Update();
    }

    public override void ApplyDamage(Vector3 _PosDamage)
    {
        base.ApplyDamage(_PosDamage);
        enemySpawn.KillSlaves();
    }
}
