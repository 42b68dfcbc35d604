using System;
using System.Drawing;
using System.Windows.Forms;

namespace SP3connector
{
    /// <summary>
    /// Moves a control's Location to a new point over a number of timer steps, along a named
    /// easing ("easeoutexpo"; any other name moves linearly).
    /// </summary>
    public class TweenLibrary
    {
        private Timer timer;
        private Control target;
        private Point start;
        private Point end;
        private string animType;
        private int duration;
        private int step;

        public TweenLibrary()
        {
            timer = new Timer();
            timer.Interval = 10;
            timer.Tick += new EventHandler(timer_Tick);
        }

        /// <summary>
        /// Starts moving target (a Control) from where it stands to (x, y) in duration steps.
        /// A new call replaces the move in progress.
        /// </summary>
        public void startTweenEvent(object target, int x, int y, string animType, int duration)
        {
            timer.Stop();
            this.target = (Control)target;
            this.start = this.target.Location;
            this.end = new Point(x, y);
            this.animType = animType;
            this.duration = duration;
            this.step = 0;
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            step++;
            if (step >= duration)
            {
                timer.Stop();
                target.Location = end;
                return;
            }
            double t = (double)step / duration;
            double k = animType == "easeoutexpo" ? 1.0 - Math.Pow(2.0, -10.0 * t) : t;
            target.Location = new Point(
                start.X + (int)Math.Round((end.X - start.X) * k),
                start.Y + (int)Math.Round((end.Y - start.Y) * k));
        }
    }
}
