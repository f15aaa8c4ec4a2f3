/*
 * On start, after the base LevelLayer start, this enters the animation module and loops the level
 * 7 background music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.UI;

public class Level7Layer : LevelLayer
{
    protected override void Start()
    {
        base.Start();
        ModuleManager.Instance.EnterModule("salon2.0_core_animation", false);
        AudioManager.Instance.PlayBgMusic("sounds/bg/LV.7-1 elissa_meets_thomas", true);
    }
}
