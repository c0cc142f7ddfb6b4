using System;
using UnityEngine;

namespace RENLAVO
{
    /// <summary>
    /// A paged view: only the current page of pages is shown. Writing mPageIndex第几页0起 alone
    /// does not move the view; GotoPageImmediate立即跳到无动画 does, and raises pageChanged事件
    /// when the page changes.
    /// </summary>
    public class DDPageView : MonoBehaviour
    {
        public GameObject[] pages;
        public int mPageIndex第几页0起;

        public event Action<int> pageChanged事件;

        void Awake()
        {
            ShowPage(mPageIndex第几页0起);
        }

        /// <summary>
        /// The page is clamped to the pages there are.
        /// </summary>
        public void GotoPageImmediate立即跳到无动画(int aPage)
        {
            int page = aPage;
            if (page > pages.Length - 1)
            {
                page = pages.Length - 1;
            }
            if (page < 0)
            {
                page = 0;
            }
            bool changed = page != mPageIndex第几页0起;
            mPageIndex第几页0起 = page;
            ShowPage(page);
            if (changed && pageChanged事件 != null)
            {
                pageChanged事件(page);
            }
        }

        private void ShowPage(int aPage)
        {
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].SetActive(i == aPage);
            }
        }
    }
}
