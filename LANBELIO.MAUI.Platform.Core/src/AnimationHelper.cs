/*
 * Moves a value from start to end over a given time at 12 frames per second. It passes each step
 * to a caller-supplied setter and waits one frame between steps.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace LANBELIO.MAUI.Platform.Core
{
    public class AnimationHelper
    {
        private const float fps = 12;
        private float delayPerFrame;
        public AnimationHelper()
        {
            delayPerFrame = 1000 / fps;
        }
        public async Task FadeTo(double start, double end, double timeMs, Action<double> setProperty)
        {
            // A frame is about 83.3 ms, so 500 ms gives 6 steps of (end - start) / 6 each.
            double noSteps = timeMs / delayPerFrame;
            double amtPerStep = (end - start) / noSteps;
            double value = start;
            setProperty(value);
            for (int i = 0; i < noSteps; i++)
            {
                value += amtPerStep;
                setProperty(value);
                await Task.Delay((int)delayPerFrame);
            }
            // A fractional step count runs one extra step, so this lands exactly on end.
            setProperty(end);
        }        
        float Lerp(float firstFloat, float secondFloat, float by)
        {
            return firstFloat * (1 - by) + secondFloat * by;
        }
    }
}
