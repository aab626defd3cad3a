/*
 * Switches the scrolling background between the forest layers and the jungle layers by toggling
 * layers by name. EnableJungle and DisableJungle swap the two sets.
 */
namespace Field
{
    public class BackgroundHandler
    {
        /// <summary>
        /// Only the three forest layers are turned on here; jungle layers are left as they are.
        /// </summary>
        public static void EnableStage()
        {
            AdvScrollingBackground.Enable("Field.Background.Landscape");
            AdvScrollingBackground.Enable("Field.Background.Forest_1");
            AdvScrollingBackground.Enable("Field.Background.Forest_2");
        }

        public static void EnableJungle()
        {
            AdvScrollingBackground.Disable("Field.Background.Landscape");
            AdvScrollingBackground.Disable("Field.Background.Forest_1");
            AdvScrollingBackground.Disable("Field.Background.Forest_2");
            // In the jungle set, Landscape_Color takes the place of Landscape.
            AdvScrollingBackground.Enable("Field.Background.Landscape_Color");
            AdvScrollingBackground.Enable("Field.Background.Jungle_1");
            AdvScrollingBackground.Enable("Field.Background.Jungle_2");
        }

        public static void DisableJungle()
        {
            AdvScrollingBackground.Enable("Field.Background.Landscape");
            AdvScrollingBackground.Enable("Field.Background.Forest_1");
            AdvScrollingBackground.Enable("Field.Background.Forest_2");
            AdvScrollingBackground.Disable("Field.Background.Landscape_Color");
            AdvScrollingBackground.Disable("Field.Background.Jungle_1");
            AdvScrollingBackground.Disable("Field.Background.Jungle_2");
        }
    }
}
