/*
 * Turns the first gamepad's left stick into one-shot directional flicks. All four query methods
 * share one static flag that records whether the stick has been back near the centre. Update runs
 * each frame as a game component and sets the flag when both axes lie strictly between -0.1 and
 * 0.1. The first query that then sees an axis past 0.5 in its direction clears the flag and
 * returns true. Every query returns false after that until the stick is centred again and Update
 * has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Engine
{
    public class ThumbstickClick: GameComponent
    {
        /// <summary>
        /// Starts true, so a flick already held when the game starts counts once; every instance
        /// and every query share it.
        /// </summary>
        private static bool leftStickWasInMiddle = true;
        private const float SENSITIVITY = 0.5f;
        private const float MIDDLE_SENSITIVITY = 0.1f;
        public ThumbstickClick(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            GamePadState currentState = GamePad.GetState(PlayerIndex.One);
            if (currentState.ThumbSticks.Left.X < MIDDLE_SENSITIVITY && currentState.ThumbSticks.Left.X > -MIDDLE_SENSITIVITY && currentState.ThumbSticks.Left.Y < MIDDLE_SENSITIVITY && currentState.ThumbSticks.Left.Y > -MIDDLE_SENSITIVITY)
                leftStickWasInMiddle = true;

            base.Update(gameTime);
        }

        /// <summary>
        /// Example: Y at 0.7 returns true and clears the flag, so later calls return false until
        /// Update sees the stick back in the centre zone. Y at 0.3 never triggers.
        /// </summary>
        public static bool leftStickClickedUp()
        {
            GamePadState currentState = GamePad.GetState(PlayerIndex.One);
            if (leftStickWasInMiddle)
            {
                if (currentState.ThumbSticks.Left.Y > SENSITIVITY)
                {
                    leftStickWasInMiddle = false;
                    return true;
                }
            }
            return false;
        }
        public static bool leftStickClickedDown()
        {
            GamePadState currentState = GamePad.GetState(PlayerIndex.One);
            if (leftStickWasInMiddle)
            {
                if (currentState.ThumbSticks.Left.Y < -SENSITIVITY)
                {
                    leftStickWasInMiddle = false;
                    return true;
                }
            }
            return false;
        }
        public static bool leftStickClickedRight()
        {
            GamePadState currentState = GamePad.GetState(PlayerIndex.One);
            if (leftStickWasInMiddle)
            {
                if (currentState.ThumbSticks.Left.X > SENSITIVITY)
                {
                    leftStickWasInMiddle = false;
                    return true;
                }
            }
            return false;
        }
        public static bool leftStickClickedLeft()
        {
            GamePadState currentState = GamePad.GetState(PlayerIndex.One);
            if (leftStickWasInMiddle)
            {
                if (currentState.ThumbSticks.Left.X < -SENSITIVITY)
                {
                    leftStickWasInMiddle = false;
                    return true;
                }
            }
            return false;
        }
    }
}
