using System;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Popups
{
    /// <summary>
    /// The tooltip: objects bound to it show their text in it while the pointer is over them.
    /// </summary>
    public class Tooltip : ITooltip
    {
        private static TooltipPresenter s_view;
        private readonly IUIDirector _director;

        public Tooltip(IUIDirector director)
        {
            _director = director;
        }

        public void Init()
        {
            s_view = UnityEngine.Object.Instantiate(Resources.Load<TooltipPresenter>("Prefabs/UI/Views/Generic/Tooltip"), _director.Popups);
            s_view.Hide();
        }

        /// <summary>The object shows the title, and the body that the function gives at that moment.</summary>
        public static void Bind(GameObject target, string title, Func<string> body = null)
        {
            var trigger = target.GetComponent<TooltipTrigger>() ?? target.AddComponent<TooltipTrigger>();
            trigger.Title = title;
            trigger.Body = body;
        }

        internal static void Show(string title, string body)
        {
            if (s_view)
                s_view.Show(title, body);
        }

        internal static void Hide()
        {
            if (s_view)
                s_view.Hide();
        }
    }
}
