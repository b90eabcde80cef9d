using LayoutControl;
using UnityEngine;
using UnityEngine.UI;

namespace PixArt.MainMenu
{
    public abstract class VerticalScroll : MonoBehaviour
    {
        public GameObject VerticalScrollPagePrefab;
        public CanvasScaler CanvasScaler; 

        protected PageScroll _scroll;

        private void Start()
        {
            InstanstiateScrollPage();
            InstanstiateContent(_scroll.Content);
            InitScroll();
        }

        private void InstanstiateScrollPage()
        {
            GameObject obj = Instantiate(VerticalScrollPagePrefab, transform);
            _scroll = obj.GetComponent<PageScroll>();
        }

        protected virtual void InstanstiateContent(Transform root)
        {

        }

        private void InitScroll()
        {
            _scroll.CanvasScaler = CanvasScaler;
        }
    }
}
