using System.Collections.Generic;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The chapter (0-based) the in-world paywall stands in: past it the game is paid.</summary>
        public const int PaywallChapter = 2;

        /// <summary>The in-world paywall, in the Main Scene at its place in that chapter, so that
        /// PayWallController.instance is there whenever PaymentModelManager.PaymentSuccessful reads it.</summary>
        static void BuildPaywall()
        {
            // The trigger shows Artie's paywall bubble, the solid collider bumps him back.
            // PayWallController shows the wall in an unpaid game.
            var wall = Obj("Paywall", null, PaywallChapter * Width + 30, 4);
            Sprite(wall, "paywall");
            Box(wall, 5, 8, true);
            Box(wall, 1, 8);
            Add<PaywallCollision>(wall);
            wall.SetActive(false);
            Add<PayWallController>(Obj("PayWallController"), p =>
            {
                p.paywallRoot = wall;
                p.buildTypesToActivateFor = new List<BuildType> { BuildType.Freemium_Android_v1, BuildType.Freemium_Android_v2, BuildType.Freemium_iOS };
            });
        }
    }
}
