// Stand-in for the VS2012 light docking theme, a separate package of DockPanelSuite that NuGet
// does not serve. DockPanelSuite refuses to show content without a theme of its own type, so this
// theme takes the library's plain factories and adds a document tab strip and a pane caption
// that draw themselves (tabs show and switch, captions show the active window's text) and an
// auto-hide strip that does not cover the docked windows.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class VS2012LightTheme : ThemeBase
    {
        public VS2012LightTheme()
        {
            var plain = (ThemeBase)Activator.CreateInstance(typeof(ThemeBase).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme"), true);
            foreach (var property in typeof(DockPanelExtender).GetProperties())
            {
                var factory = property.GetValue(plain.Extender, null);
                if (factory != null) property.SetValue(Extender, factory, null);
            }
            Extender.DockPaneCaptionFactory = new CaptionFactory();
            Extender.DockPaneStripFactory = new StripFactory();
            Extender.AutoHideStripFactory = new AutoHideStripFactory();
        }

        private class AutoHideStripFactory : DockPanelExtender.IAutoHideStripFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new AutoHideStrip(panel);
        }

        /// <summary>
        /// No auto-hide tabs: the strip keeps no size, so it never covers the docked windows
        /// (Mono ignores the region that would make it transparent).
        /// </summary>
        private class AutoHideStrip : AutoHideStripBase
        {
            public AutoHideStrip(DockPanel panel) : base(panel) { }

            protected override int MeasureHeight() => 0;

            protected override IDockContent HitTest(Point point) => null;

            protected override Rectangle GetTabBounds(Tab tab) => Rectangle.Empty;

            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) =>
                base.SetBoundsCore(0, 0, 0, 0, specified);
        }

        private class CaptionFactory : DockPanelExtender.IDockPaneCaptionFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new Caption(pane);
        }

        private class StripFactory : DockPanelExtender.IDockPaneStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new Strip(pane);
        }

        /// <summary>
        /// Unlike the VS2012 caption of DockPanelSuite, which carries close, auto-hide and options
        /// buttons, this caption draws only a bar with the pane's caption text, so none of those
        /// actions can be taken from it.
        /// </summary>
        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane) { }

            protected override int MeasureHeight() => Font.Height + 6;

            protected override void OnRefreshChanges() => Invalidate();

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, ClientRectangle);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, new Rectangle(4, 0, Width - 4, Height),
                    SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>
        /// These tabs have no close button and no overflow menu, both of which the VS2012 document
        /// strip draws; a click only makes the tab's content active.
        /// </summary>
        private class Strip : DockPaneStripBase
        {
            public Strip(DockPane pane) : base(pane) { }

            protected override int MeasureHeight() => Font.Height + 8;

            protected override void OnRefreshChanges() => Invalidate();

            /// <summary>
            /// This is left empty, so a tab beyond the strip's right edge stays out of view, where
            /// the VS2012 strip scrolls it into view.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { }

            private Rectangle TabBounds(int index)
            {
                int x = 0;
                for (int i = 0; i < Tabs.Count; i++)
                {
                    int w = TextRenderer.MeasureText(Tabs[i].Content.DockHandler.TabText ?? "", Font).Width + 16;
                    if (i == index) return new Rectangle(x, 0, w, Height);
                    x += w;
                }
                return Rectangle.Empty;
            }

            protected override Rectangle GetTabBounds(Tab tab) => TabBounds(Tabs.IndexOf(tab));

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (TabBounds(i).Contains(point)) return i;
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                var r = RectangleToScreen(TabBounds(index));
                path.AddRectangle(DockPane.RectangleToClient(r));
                return path;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
                for (int i = 0; i < Tabs.Count; i++)
                {
                    var r = TabBounds(i);
                    bool active = Tabs[i].Content == DockPane.ActiveContent;
                    e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.ControlLight, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    TextRenderer.DrawText(e.Graphics, Tabs[i].Content.DockHandler.TabText, Font, r, SystemColors.ControlText,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                int index = HitTest(e.Location);
                if (index >= 0) DockPane.ActiveContent = Tabs[index].Content;
                Invalidate();
            }
        }
    }
}
