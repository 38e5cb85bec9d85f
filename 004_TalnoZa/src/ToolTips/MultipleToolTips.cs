/*
 * Manages several ToolTip objects per control so that hints can be shown or hidden all at once
 * instead of on hover. A Hashtable maps each registered control or component to an array of
 * ToolTips, and each ToolTip carries a TipInfo in its Tag with the text and the offset at which to
 * show it. ShowAll and HideAll walk the map, and ShowAll skips controls clipped by an ancestor.
 * The parameterless constructor refuses to run outside design mode unless Registration reports a
 * valid registration.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TalnoZa.Security;

namespace TalnoZa.ToolTips
{
    public class MultipleToolTips : Component
    {
        /// <summary>
        /// Keys are Control or Component instances and values are ToolTip arrays; Add allows one
        /// entry per key.
        /// </summary>
        private readonly System.Collections.Hashtable mobjTipsMap = new System.Collections.Hashtable();
        private System.ComponentModel.IContainer components;

        public MultipleToolTips()
        {
            // Outside the designer, an invalid Registration makes construction throw
            // InvalidProgramException before any state is set up.
            if (!this.DesignMode && !Registration.Instance.IsValid)
            {
                throw new System.InvalidProgramException();
            }
            this.InitializeComponent();
        }

        public MultipleToolTips(IContainer container)
        {
            container.Add(this);

            this.InitializeComponent();
        }

        private ToolTip[] CreateToolTip(Control wnd, string tooltipText)
        {
            ToolTip toolTip = new ToolTip();
            // The single-text overloads show their tip at Point.Empty, the control's top-left
            // corner.
            toolTip.Tag = new TipInfo(tooltipText, Point.Empty);

            return new ToolTip[] { toolTip };
        }

        /// <summary>
        /// With no TipInfo arguments this produces an empty array, so the control is registered but
        /// shows nothing.
        /// </summary>
        private ToolTip[] CreateToolTip(Control wnd, params TipInfo[] tipInfos)
        {
            List<ToolTip> toolTipList = new List<ToolTip>();

            foreach (TipInfo info in tipInfos)
            {
                ToolTip toolTip = new ToolTip();
                toolTip.Tag = info;

                toolTipList.Add(toolTip);
            }

            return toolTipList.ToArray();
        }

        private ToolTip[] CreateToolTip(Component component, string tooltipText)
        {
            ToolTip toolTip = new ToolTip();
            toolTip.Tag = new TipInfo(tooltipText, Point.Empty);

            return new ToolTip[] { toolTip };
        }

        public void Add(Component component, string tooltipText)
        {
            // A second Add for the same key throws instead of replacing the entry; call Remove
            // first.
            if (this.mobjTipsMap.Contains(component))
            {
                throw new System.InvalidOperationException("Já existe um tip para este controle. Para inserir outro, remova o anterior.");
            }

            ToolTip[] tipArray = this.CreateToolTip(component, tooltipText);

            this.mobjTipsMap[component] = tipArray;
        }

        public void Add(Control wnd, string tooltipText)
        {
            if (this.mobjTipsMap.Contains(wnd))
            {
                throw new System.InvalidOperationException("Já existe um tip para este controle. Para inserir outro, remova o anterior.");
            }

            ToolTip[] tipArray = this.CreateToolTip(wnd, tooltipText);

            this.mobjTipsMap[wnd] = tipArray;
        }

        public void Add(Control wnd, params TipInfo[] tipInfos)
        {
            if (this.mobjTipsMap.Contains(wnd))
            {
                throw new System.InvalidOperationException("Já existe um tip para este controle. Para inserir outro, remova o anterior.");
            }

            ToolTip[] tipArray = this.CreateToolTip(wnd, tipInfos);

            this.mobjTipsMap[wnd] = tipArray;
        }

        public void Remove(Control wnd)
        {
            // For an unregistered control the Hashtable lookup returns null, and the call does
            // nothing.
            ToolTip[] toolTipArray = (ToolTip[])this.mobjTipsMap[wnd];
            if (toolTipArray == null)
            {
                return;
            }

            foreach (ToolTip toolTip in toolTipArray)
            {
                // Each tip is hidden before removal, so nothing stays on screen for a control that
                // is no longer tracked.
                toolTip.Hide(wnd);
            }

            this.mobjTipsMap.Remove(wnd);
        }

        public void Clear()
        {
            // Hiding must come before clearing, because HideAll finds the tips through the map.
            this.HideAll();
            this.mobjTipsMap.Clear();
        }

        public bool IsControlVisible(Control control)
        {
            // Walks every ancestor up to the top-level control and compares screen rectangles; an
            // ancestor named "pnlContainer" is exempt from the containment test. With no parent
            // the loop never runs and the result is true.
            for (Control parent = control.Parent; parent != null; parent = parent.Parent)
            {
                Rectangle parentRect = parent.RectangleToScreen(new Rectangle(Point.Empty, parent.Size));
                Rectangle controlRect = control.RectangleToScreen(new Rectangle(Point.Empty, control.Size));

                controlRect.Intersect(parentRect);

                if (parent.Name != "pnlContainer" && ! parentRect.Contains(controlRect))
                    return false;
            }

            return true;
        }

        public void ShowAll()
        {
            foreach (object objKey in this.mobjTipsMap.Keys)
            {
                Control  objControl = objKey as Control;
                Component objComponent = objKey as Component;
                ToolTip[] toolTipArray = (ToolTip[])this.mobjTipsMap[objControl ?? objComponent];

                // Entries keyed by a component that is not a Control stay in the map but are never
                // shown.
                if (objControl == null)
                    continue;

                Control extractObj = this.ExtractControl(objControl ?? objComponent);

                if (! this.IsControlVisible(extractObj))
                    continue;

                foreach (ToolTip toolTip in toolTipArray)
                {
                    TipInfo tipInfo = (TipInfo)toolTip.Tag;
                    // Position is relative to the control's client area, so Point.Empty puts the
                    // tip at its top-left corner.
                    toolTip.Show(tipInfo.Text, extractObj, tipInfo.Position);
                }
            }
        }

        public void HideAll()
        {
            foreach (object objKey in this.mobjTipsMap.Keys)
            {
                Control  objControl = objKey as Control;
                Component objComponent = objKey as Component;
                ToolTip[] toolTipArray = (ToolTip[])this.mobjTipsMap[objControl ?? objComponent];

                // Uses the same filter as ShowAll, so only Control keys are hidden here.
                if (objControl == null)
                    continue;

                Control extractObj = this.ExtractControl(objControl ?? objComponent);

                foreach (ToolTip toolTip in toolTipArray)
                    toolTip.Hide(extractObj);
            }
        }

        /// <summary>
        /// Callers reach this only with Control keys; any other object makes it throw
        /// InvalidOperationException.
        /// </summary>
        private Control ExtractControl(object input)
        {
            if (input is Control)
                return (Control)input;

            throw new System.InvalidOperationException("Erro ao tentar extrair controle do objeto, o objeto deve ser do tipo Component ou Control");
        }

        protected override void Dispose(bool disposing)
        {

            // Disposes the container created by InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer-generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }

    /// <summary>
    /// Holds one tip's text and its position relative to the control; the parameterless form starts
    /// with empty text at Point.Empty.
    /// </summary>
    public class TipInfo
    {
        private string mstrText = string.Empty;
        private Point mobjPosition = Point.Empty;

        public TipInfo()
        {
        }

        public TipInfo(string text, Point position)
        {
            this.mstrText = text;
            this.mobjPosition = position;
        }

        public string Text
        {
            get
            {
                return this.mstrText;
            }
            set
            {
                this.mstrText = value;
            }
        }

        public Point Position
        {
            get
            {
                return this.mobjPosition;
            }
            set
            {
                this.mobjPosition = value;
            }
        }
    }
}
