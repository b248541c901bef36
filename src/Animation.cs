using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace _52Pickup
{
	public class AnimationFinishedEventArgs : EventArgs
	{
		/// <summary>
		/// The finished animation's completionInfo.
		/// </summary>
		public int info;

		public AnimationFinishedEventArgs(int p_info)
		{
			info = p_info;
		}
	}

	/// <summary>
	/// An animation run by an AnimationManager. It waits for its start delay, then moves on in
	/// whole frames of 1/hz seconds, by the time elapsed on the manager's clock.
	/// </summary>
	public abstract class AnimationObject
	{
		public int completionInfo;
		public event EventHandler<AnimationFinishedEventArgs> eventOnCompletion;

		private int hz;
		private int startDelay;
		private long startTime;
		/// <summary>
		/// Milliseconds since the start delay ended; negative while the animation waits.
		/// </summary>
		protected long elapsed;

		protected AnimationObject(int p_hz)
		{
			hz = p_hz;
		}

		/// <summary>
		/// Animations draw in the buffer's own coordinates, which the buffer clips, so the size
		/// is not needed.
		/// </summary>
		public void SetSurfaceSize(Size p_size)
		{
		}

		public void SetStartDelay(int p_ms)
		{
			startDelay = p_ms;
		}

		public void Start(long p_now)
		{
			startTime = p_now;
			elapsed = -startDelay;
		}

		/// <summary>
		/// Returns true once the animation has finished.
		/// </summary>
		public bool Advance(long p_now)
		{
			elapsed = p_now - startTime - startDelay;
			return elapsed >= 0 && Finished();
		}

		/// <summary>
		/// Seconds run so far, counted in whole frames.
		/// </summary>
		protected double Seconds
		{
			get { return (double)(elapsed * hz / 1000) / hz; }
		}

		protected abstract bool Finished();

		public abstract void Draw(Graphics p_g);

		public void Complete()
		{
			if (eventOnCompletion != null)
				eventOnCompletion(this, new AnimationFinishedEventArgs(completionInfo));
		}
	}

	/// <summary>
	/// Moves a bitmap from one point to another at a speed in pixels a second.
	/// </summary>
	public class StraightLineAnimation : AnimationObject
	{
		private Bitmap bitmap;
		private int speed;
		private Point from;
		private Point to;
		private double length;
		private bool showFirstFrame;
		private AlterationInterface alteration;

		public StraightLineAnimation(int p_hz) : base(p_hz)
		{
		}

		public void SetBitmap(Bitmap p_bitmap)
		{
			bitmap = p_bitmap;
		}

		public void SetSpeed(int p_speed)
		{
			speed = p_speed;
		}

		public void SetMovement(Point p_from, Point p_to)
		{
			from = p_from;
			to = p_to;
		}

		public void LoadAnimationSource()
		{
			length = Math.Sqrt((double)(to.X - from.X) * (to.X - from.X) + (double)(to.Y - from.Y) * (to.Y - from.Y));
		}

		public void SetAlteration(AlterationInterface p_alteration)
		{
			alteration = p_alteration;
		}

		/// <summary>
		/// With true the bitmap stands at its start point while the animation waits.
		/// </summary>
		public void ShowFirstFrame(bool p_show)
		{
			showFirstFrame = p_show;
		}

		protected override bool Finished()
		{
			return Seconds * speed >= length;
		}

		public override void Draw(Graphics p_g)
		{
			if (elapsed < 0) {
				if (showFirstFrame)
					p_g.DrawImageUnscaled(bitmap, from);
				return;
			}
			double part = (length == 0) ? 1 : Math.Min(1, Seconds * speed / length);
			Point pos = new Point(from.X + (int)((to.X - from.X) * part), from.Y + (int)((to.Y - from.Y) * part));
			if (alteration != null)
				alteration.DrawAlteration(p_g, pos, ref bitmap);
			else
				p_g.DrawImageUnscaled(bitmap, pos);
		}
	}

	/// <summary>
	/// Darkens a rectangle, from clear up to the given alpha over the duration.
	/// </summary>
	public class BrushOverlayAnimation : AnimationObject
	{
		private Rectangle rect;
		private int alpha;
		private int duration;

		public BrushOverlayAnimation(Rectangle p_rect, int p_alpha, int p_durationMs, int p_hz) : base(p_hz)
		{
			rect = p_rect;
			alpha = p_alpha;
			duration = p_durationMs;
		}

		protected override bool Finished()
		{
			return Seconds * 1000 >= duration;
		}

		public override void Draw(Graphics p_g)
		{
			if (elapsed < 0)
				return;
			int a = (int)(alpha * Math.Min(1, Seconds * 1000 / duration));
			p_g.FillRectangle(new SolidBrush(Color.FromArgb(a, Color.Black)), rect);
		}
	}

	/// <summary>
	/// Turns the bitmap a further step about its centre each time it is drawn.
	/// </summary>
	public class RotateAnimationObject : AlterationInterface
	{
		private int stepAngle;
		private int angle;

		public RotateAnimationObject(int p_stepAngle)
		{
			stepAngle = p_stepAngle;
		}

		public void DrawAlteration(Graphics p_g, Point p_point, ref Bitmap p_bitmap)
		{
			angle = (angle + stepAngle) % 360;
			GraphicsState state = p_g.Save();
			p_g.TranslateTransform(p_point.X + p_bitmap.Width / 2f, p_point.Y + p_bitmap.Height / 2f);
			p_g.RotateTransform(angle);
			p_g.DrawImage(p_bitmap, -p_bitmap.Width / 2f, -p_bitmap.Height / 2f);
			p_g.Restore(state);
		}
	}

	/// <summary>
	/// Runs animations by the time elapsed, updating them at most once per interval. Update fires
	/// the completion events of the finished ones on the caller's thread; a handler may add or
	/// stop animations. Stop drops the running animations without their completion events.
	/// </summary>
	public class AnimationManager
	{
		private ArrayList objects = new ArrayList();
		private Stopwatch clock = Stopwatch.StartNew();
		private int interval;
		private long lastUpdate;
		private int stopCount;

		public AnimationManager(int p_msBetweenUpdates)
		{
			interval = p_msBetweenUpdates;
		}

		public bool running
		{
			get { return objects.Count > 0; }
		}

		public void AddObject(AnimationObject p_obj)
		{
			p_obj.Start(clock.ElapsedMilliseconds);
			objects.Add(p_obj);
		}

		public void Stop()
		{
			objects.Clear();
			stopCount++;
		}

		public void Update()
		{
			long now = clock.ElapsedMilliseconds;
			if (now - lastUpdate < interval)
				return;
			lastUpdate = now;

			ArrayList finished = new ArrayList();
			foreach (AnimationObject obj in objects)
				if (obj.Advance(now))
					finished.Add(obj);
			foreach (AnimationObject obj in finished)
				objects.Remove(obj);

			int stops = stopCount;
			foreach (AnimationObject obj in finished)
			{
				if (stopCount != stops)
					break;
				obj.Complete();
			}
		}

		public void Draw(Graphics p_g)
		{
			foreach (AnimationObject obj in objects)
				obj.Draw(p_g);
		}
	}
}
