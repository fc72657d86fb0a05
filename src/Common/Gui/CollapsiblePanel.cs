using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Core.Common.Gui
{
	/// <summary>
	/// A panel with a title bar that shows the panel's <see cref="Control.Text"/>. A click on the
	/// title bar collapses the panel to its title alone or expands it again; controls stacked
	/// below it in the same parent move up or down by the change in height.
	/// </summary>
	public class CollapsiblePanel : Panel
	{
		#region Fields

		/// <summary>
		/// Height of the title bar, which is also the height of a collapsed panel.
		/// </summary>
		public const int TitleHeight = 24;

		bool collapsed = false;
		int expandedHeight = 0;
		Color titleBackColor = Color.AliceBlue;
		Color titleForeColor = SystemColors.ControlText;
		Color focusedTitleColor = Color.DeepSkyBlue;

		#endregion

		#region Constructor

		public CollapsiblePanel()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether only the title bar is shown.
		/// </summary>
		[DefaultValue(false)]
		public bool Collapsed
		{
			get { return collapsed; }
			set
			{
				if (value == collapsed)
				{
					return;
				}
				int oldBottom = this.Bottom;
				if (value)
				{
					expandedHeight = this.Height;
				}
				collapsed = value;
				// The focus leaves the controls that are about to be hidden.
				if (value && this.ContainsFocus && this.FindForm() != null)
				{
					this.FindForm().SelectNextControl(this, true, true, true, true);
				}
				// Hidden children also leave the tab order while the panel is collapsed.
				foreach (Control child in this.Controls)
				{
					child.Visible = !value;
				}
				int delta = (value ? TitleHeight : expandedHeight) - this.Height;
				this.Height += delta;
				if (this.Parent != null && delta != 0)
				{
					foreach (Control sibling in this.Parent.Controls)
					{
						if (sibling != this && sibling.Top >= oldBottom)
						{
							sibling.Top += delta;
						}
					}
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the background color of the title bar.
		/// </summary>
		public Color TitleBackColor
		{
			get { return titleBackColor; }
			set { titleBackColor = value; this.Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the text color of the title bar.
		/// </summary>
		public Color TitleForeColor
		{
			get { return titleForeColor; }
			set { titleForeColor = value; this.Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the background color of the title bar while the focus is inside the panel.
		/// </summary>
		public Color FocusedTitleColor
		{
			get { return focusedTitleColor; }
			set { focusedTitleColor = value; this.Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the title text.
		/// </summary>
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; this.Invalidate(); }
		}

		#endregion

		#region Overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle title = new Rectangle(0, 0, this.Width, TitleHeight);
			using (SolidBrush brush = new SolidBrush(this.ContainsFocus ? focusedTitleColor : titleBackColor))
			{
				e.Graphics.FillRectangle(brush, title);
			}
			bool rtl = this.RightToLeft == RightToLeft.Yes;
			// The sign shows what a click does: "+" expands, "-" collapses.
			Rectangle sign = new Rectangle(rtl ? 6 : this.Width - 20, (TitleHeight - 11) / 2, 10, 10);
			using (Pen pen = new Pen(titleForeColor))
			{
				e.Graphics.DrawRectangle(pen, sign);
				e.Graphics.DrawLine(pen, sign.Left + 2, sign.Top + 5, sign.Right - 2, sign.Top + 5);
				if (collapsed)
				{
					e.Graphics.DrawLine(pen, sign.Left + 5, sign.Top + 2, sign.Left + 5, sign.Bottom - 2);
				}
			}
			Rectangle text = new Rectangle(rtl ? 24 : 6, 0, this.Width - 30, TitleHeight);
			TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
			if (rtl)
			{
				flags |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
			}
			using (Font bold = new Font(this.Font, FontStyle.Bold))
			{
				TextRenderer.DrawText(e.Graphics, this.Text, bold, text, titleForeColor, flags);
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Left && e.Y < TitleHeight)
			{
				this.Collapsed = !this.Collapsed;
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			this.Invalidate(new Rectangle(0, 0, this.Width, TitleHeight));
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			this.Invalidate(new Rectangle(0, 0, this.Width, TitleHeight));
		}

		#endregion
	}
}
