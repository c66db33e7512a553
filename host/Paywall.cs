using System.Collections.Generic;
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The chapter whose far end the in-world paywall closes: the free game is the chapters before it
        /// and this one. It is loaded whenever an unpaid game can be (chapters 1 to 3), so PayWallController.instance
        /// is there when PaymentModelManager.PaymentSuccessful reads it.</summary>
        public const int PaywallChapter = 1;

        /// <summary>The in-world paywall of a placeholder chapter.</summary>
        static void BuildPaywallScenery(int index, Transform chapter, ChapterController cc)
        {
            if (index != PaywallChapter) return;
            // The wall, near the chapter's right edge and before its end trigger: the trigger shows Artie's
            // paywall bubble, the solid collider bumps him back. PayWallController shows it in an unpaid game.
            var wall = Obj("Paywall", chapter, Width - 3, 4);
            Sprite(wall, "paywall");
            Box(wall, 5, 8, true);
            Box(wall, 1, 8);
            Add<PaywallCollision>(wall);
            wall.SetActive(false);
            Add<PayWallController>(Obj("PayWallController", chapter), p =>
            {
                p.paywallRoot = wall;
                p.buildTypesToActivateFor = new List<BuildType> { BuildType.Freemium_Android_v1, BuildType.Freemium_Android_v2, BuildType.Freemium_iOS };
            });
        }
    }
}
