using GameContracts;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BFBExercisePack
{
    /// <summary>
    /// Base of the pack's exercises: keeps the host window's size, turns the feedback value and
    /// edge into a Factor, advances the exercise on a frame timer while the START scene runs and
    /// draws each frame into the host window.
    /// </summary>
    internal abstract class ExerciseBase
    {
        // AccumulatedFactor runs from 0 (start of the exercise) to this value (goal reached).
        protected const float AccumulatedFactorMax = 10000f;

        protected IntPtr ControlHandle;
        protected ExerciseFlags Flags;
        protected Size size;
        // Relative distance of the value from the edge: above the edge it is positive.
        protected float Factor = 0f;
        protected float FactorMultiplier = 10f;
        protected float AccumulatedFactor = 0f;
        protected string Scene = ExerciseGameCommand.SCENE_STOP;

        public ExerciseCallbackFunction CallBack;

        private Timer frameTimer;

        public ExerciseBase(IntPtr ControlHandle, ExerciseFlags Flags)
        {
            this.ControlHandle = ControlHandle;
            this.Flags = Flags;
            Control control = Control.FromHandle(ControlHandle);
            if (control != null)
                size = control.ClientSize;
            frameTimer = new Timer();
            frameTimer.Interval = 40;
            frameTimer.Tick += FrameTimer_Tick;
            frameTimer.Start();
        }

        public abstract void Reset();

        protected abstract void DrawContents(Graphics g);

        protected virtual void Advance()
        {
            AccumulatedFactor += Factor * FactorMultiplier;
            if (AccumulatedFactor < 0f)
                AccumulatedFactor = 0f;
            if (AccumulatedFactor > AccumulatedFactorMax)
                AccumulatedFactor = AccumulatedFactorMax;
        }

        public void SetParameters(float Value, float Edge)
        {
            Factor = (Edge != 0f) ? (Value - Edge) / Math.Abs(Edge) : Value;
        }

        public virtual int ExecuteCommand(string Command, object obj)
        {
            switch (Command)
            {
                case ExerciseGameCommand.CMD_Reset:
                    AccumulatedFactor = 0f;
                    Reset();
                    return 0;
                case ExerciseGameCommand.CMD_Resize:
                    if (!(obj is Size))
                        return -1;
                    size = (Size)obj;
                    return 0;
                case ExerciseGameCommand.CMD_SetScene:
                    Scene = obj as string;
                    return 0;
            }
            return -1;
        }

        public void Destroy()
        {
            if (frameTimer != null)
            {
                frameTimer.Stop();
                frameTimer.Dispose();
                frameTimer = null;
            }
        }

        private void FrameTimer_Tick(object sender, EventArgs e)
        {
            if (Scene == ExerciseGameCommand.SCENE_START)
                Advance();
            try
            {
                DrawFrame();
            }
            catch (Exception ex)
            {
                // A frame that cannot be drawn stops the exercise and is reported to the host.
                Destroy();
                if (CallBack != null)
                    CallBack("EXCEPTION", ex.ToString());
            }
        }

        private void DrawFrame()
        {
            Control control = Control.FromHandle(ControlHandle);
            if (control == null || size.Width <= 0 || size.Height <= 0)
                return;
            using (Bitmap frame = new Bitmap(size.Width, size.Height))
            {
                using (Graphics g = Graphics.FromImage(frame))
                    DrawContents(g);
                using (Graphics g = control.CreateGraphics())
                    g.DrawImage(frame, 0, 0);
            }
        }
    }
}
