/*
 * On start, plays a crash sound when the current level is 4, then loads the guide picture for the
 * current level and shows it as the background sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuideLayer : MonoBehaviour
{
    public Transform backGround;

    protected virtual void Start()
    {
        int levelNum = AppConfigs.levelNum;
        if (levelNum == 4)
        {
            AudioManager.Instance.PlaySoundEffect("sounds/levels/level4/crash");
        }

        //这里因为是fromMemory加载的 由texture生成sprite
        SpriteRenderer bgSprite = backGround.GetComponent<SpriteRenderer>();
        string path = "guide/" + levelNum;
        Texture2D texture = Resources.Load<Texture2D>(path);
        // The sprite covers the whole texture with its pivot at the centre; for level 3, for
        // example, the texture comes from the Resources path guide/3.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        bgSprite.sprite = sprite;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
