/*
 * The view over a daily-bonus image: while it is the current bonus it shows the time left until it
 * unlocks.
 */
using System;
using UnityEngine;

namespace PixelArt.MainMenu
{
    public class DailyItemUI : MonoBehaviour
    {
        public TextLabel Timer;

        private Coloring _item;

        public void Init(Coloring item)
        {
            _item = item;
            Update();
        }

        private void Update()
        {
            if (_item == null || Timer == null)
                return;

            bool current = DailyBonus.Exists && _item.Id == DailyBonus.Id;
            TimeSpan left = DailyBonus.TimeLeft;
            Timer.Text = current ? string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds) : string.Empty;
        }
    }
}
