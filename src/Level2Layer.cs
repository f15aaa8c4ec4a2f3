/*
 * Extends the base level layer only by entering the salon2.0_core_animation module and starting
 * the level-2 background music.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Level2Layer : LevelLayer
{
    protected override void Start() {
        base.Start();
        ModuleManager.Instance.EnterModule("salon2.0_core_animation");
        AudioManager.Instance.PlayBgMusic("sounds/bg/LV.2 make_potion");
    }
}
