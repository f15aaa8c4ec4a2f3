/*
 * Keeps the bicycle skeleton in step with the level's controller. After loading, it hides the
 * balloon, caches the dirt, scratch, wheel and chain slots, and gives the wheels and chain their
 * starting textures. Notifications then change the skeleton: a list click re-skins the balloon,
 * "putAirIn" advances a wheel texture, "paintDone" and "brashDone" hide a scratch or dirt slot by
 * its one-based number, and a finished gear game swaps the chain texture. Start subscribes to all
 * five notifications and OnDestroy removes them.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.MeshGeneration;

public class Level4Layer : LevelLayer
{
    public SkeletonAnimation bicycle;
    private Slot ballon;
    private Slot frontWheel;
    private Slot backWheel;
    private Slot chain;
    /// <summary>
    /// Indexed by the notification number minus 1, so only numbers 1 to 3 map to a slot; other
    /// numbers throw IndexOutOfRangeException.
    /// </summary>
    private Slot[] dirty = new Slot[3];
    private Slot[] scratch = new Slot[3];

    protected override void Start()
    {

        base.Start();

        ModuleManager.Instance.EnterModule("salon2.0_noncore_bike", false);
        AudioManager.Instance.PlayBgMusic("sounds/bg/LV.4 fix_bike", true);
        
        //监听什么时候从休闲列表里挑选球；
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("onListViewClicked", onListViewClicked);
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("putAirIn", putAirIn);
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("paintDone", paintDone);
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("brashDone", brashDone);
        SingleTon<NotificationCenter>.Instance.AddNotificationEvent("closeGearLayer", onGearLayerClose);
    }

    public void onGearLayerClose(Notification notifi)
    {
        bool isfinish = (bool)notifi.getGameDatas()[0];
        if (isfinish)
        {
            // The chain starts on texture 2jiaopan2 from onLoadComplete and switches to 2jiaopan1
            // only when the gear game is finished.
            Texture2D tx = Resources.Load<Texture2D>("levels/level4/2jiaopan1");
            SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(chain, tx);
        }
    }


    public void onListViewClicked(Notification notifi)
    {

        int index = (int)notifi.getGameDatas()[0];
        AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/ballonsound", 1f, 0f);

        // The list index is zero-based and textures start at 1, e.g. index 2 loads
        // levels/level4/3.
        Texture2D tx = Resources.Load<Texture2D>("levels/level4/" + (index + 1));

        SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(ballon, tx);


    }


    public void putAirIn(Notification notifi)
    {
        // number is the inflation stage and which picks the wheel (1 front, 2 back); stage 1 loads
        // texture 2 and stage 2 loads texture 3, and any other which value is ignored.
        int number = (int)notifi.getGameDatas()[0];
        int which = (int)notifi.getGameDatas()[1];
        if (which == 1)
        {
            Texture2D tx = Resources.Load<Texture2D>("levels/level4/4front_wheel" + (number + 1));
            SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(frontWheel, tx);
        }
        else if (which == 2)
        {
            Texture2D tx = Resources.Load<Texture2D>("levels/level4/6back_wheel" + (number + 1));
            SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(backWheel, tx);
        }

    
    }


    public void paintDone(Notification notifi)
    {
        int number = (int)notifi.getGameDatas()[0];
        scratch[number - 1].a = 0;
       
    }
    public void brashDone(Notification notifi)
    {
        int number = (int)notifi.getGameDatas()[0];
        dirty[number - 1].a = 0;

    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("onListViewClicked", onListViewClicked);
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("putAirIn", putAirIn);
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("paintDone", paintDone);
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("brashDone", brashDone);
        SingleTon<NotificationCenter>.Instance.RemoveNotificationEvent("closeGearLayer", onGearLayerClose);


    }

    protected override void onLoadComplete(Notification notification)
    {
       
            //默认关闭
        ballon = bicycle.skeleton.FindSlot("balloon");
        // Hidden until the controller sets alpha to 1 on its own reference to this slot.
        ballon.a = 0;

        for (int i = 0; i <3; i++)
        {
            //污渍最开始是显示的；
            string name="dirt"+(i+1);
            // Logs each dirt slot name as it is looked up.
            print(name);
            dirty[i] = bicycle.skeleton.FindSlot(name);

        }

        for (int i = 0; i < 3; i++)
        {
            scratch[i] = bicycle.skeleton.FindSlot("scratch" + (i + 1));

        }

        // Slots are found by their final-state names, then given texture 1 so the wheels start
        // deflated; the null checks skip any slot that is missing.
        frontWheel = bicycle.skeleton.FindSlot("4front_wheel3");
        backWheel = bicycle.skeleton.FindSlot("6back_wheel3");
        chain = bicycle.skeleton.FindSlot("2jiaopan1");

        if (frontWheel != null)
        {
            Texture2D tx = Resources.Load<Texture2D>("levels/level4/4front_wheel1");
            SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(frontWheel, tx);
        }

        if (backWheel != null)
        {

            Texture2D tx = Resources.Load<Texture2D>("levels/level4/6back_wheel1");
            SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(backWheel, tx);
        }
        if (chain != null)
        {

            Texture2D tx = Resources.Load<Texture2D>("levels/level4/2jiaopan2");
            SingleTon<GameHelper>.Instance.CreateAttachmentByTexture(chain, tx);
        }
        base.onLoadComplete(notification);
    }

   
}
