/*
 * Works out the camera and world-space layout values once, in the static constructor, from the
 * screen size. The orthographic size is half the view height, so setting it to 5 times
 * height/width makes the visible half-width 5 world units on any screen. SCREEN_BORDERS is the
 * world point of the top-right screen corner. GAME_BORDERS keeps that x but fixes the height at
 * 7.5. Calling awake() forces this setup to run, and Camera.main must already exist at that point.
 */
using UnityEngine;

namespace Assets.Code.game.core {
    public class MetaData {

        public const float CAMERA_WIDTH_ORTHOGRAPHIC_SIZE = 5f;
        
        public const float GAME_TARGET_HEIGHT_ORTHOGRAPHIC_SIZE = 7.5f;
        public const float RANGE = 2.5f;
        public static readonly float ASPECT_RATIO = (float) Screen.height / (float) Screen.width;
        public static readonly float GAME_ASPECT_RATIO;

        public static readonly Vector2 SCREEN_BORDERS;
        public static readonly Vector2 GAME_BORDERS;

        public static readonly float PIXELS_PER_UNIT;

        // Unity Time.time could not be used, because it is disabled in AbstractMenu class when game paused
        public static float GAME_TIME = 0;
        
        static MetaData() {
            Debug.Log("ASPECT_RATIO: " + ASPECT_RATIO);

            Camera.main.orthographicSize = CAMERA_WIDTH_ORTHOGRAPHIC_SIZE*ASPECT_RATIO;
            SCREEN_BORDERS = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

            GAME_BORDERS = new Vector2(SCREEN_BORDERS.x, GAME_TARGET_HEIGHT_ORTHOGRAPHIC_SIZE);
            GAME_ASPECT_RATIO = GAME_TARGET_HEIGHT_ORTHOGRAPHIC_SIZE/SCREEN_BORDERS.x;
            Debug.Log("GAME ASPECT_RATIO: " + GAME_ASPECT_RATIO);

            Debug.Log("SCREEN_BORDERS: " + SCREEN_BORDERS);

            // Screen pixels per world unit across the full visible width; for example, 1080 px
            // over 10 units gives 108.
            PIXELS_PER_UNIT = Screen.width / (2 * SCREEN_BORDERS.x);
            Debug.Log("PIXELS_PER_UNIT: " + PIXELS_PER_UNIT);
            
        }

        public static void awake() {}

        /// <summary>
        ///  restores the camera size even if camera is zoomed manually
        /// </summary>
        public static void setCamera() {
            Camera.main.orthographicSize = CAMERA_WIDTH_ORTHOGRAPHIC_SIZE * ASPECT_RATIO;
        }
    }
}
