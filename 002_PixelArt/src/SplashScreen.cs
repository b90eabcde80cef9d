/*
 * Splash screen that, after base setup, shows the pb_title_icon logo sprite and the product name
 * from AppProfile.
 */
using Hive;
using UnityEngine;

public class SplashScreen : SceneScreen
{
    [SerializeField] private tk2dSprite _logo;
    [SerializeField] private TextLabel _title;

    protected override void Start()
    {
        base.Start();

        _logo.SetSprite("pb_title_icon");
        _title.Text = AppProfile.Instance.ProductName;
    }
}
