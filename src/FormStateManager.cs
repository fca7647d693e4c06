/*
 * Remembers window placement for each form, keyed by Form.Name, and applies it again when a form
 * with that name loads. Attach hooks Load to Restore and FormClosed to Save. All entries sit in
 * one dictionary that XmlStateInfo exposes as an array, so XmlSerializer can write and read them
 * together.
 */
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BRASATEC.Application
{
    public class FormStateManager : IFormStateManager
    {
        public class StateInfo
        {
            public string Name { get; set; }
            public FormWindowState WindowState { get; set; }
            public int X { get; set; }
            public int Y { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
        #region attributes

        /// <summary>
        /// Keyed by form name, so forms that share a Name share one entry and Save overwrites any
        /// earlier entry.
        /// </summary>
        private Dictionary<string, StateInfo> dicStateInfo = new Dictionary<string, StateInfo>();

        #endregion

        #region properties

        [XmlElement("StateInfo")]
        public StateInfo[] XmlStateInfo
        {
            get { return this.dicStateInfo.Values.ToArray(); }
            // Clears first so a deserialized list replaces the existing entries instead of merging
            // with them; if two items share a Name, the later one wins.
            set
            {
                this.dicStateInfo.Clear();
                if (value != null)
                {
                    foreach (var stateinfo in value)
                    {
                        this.dicStateInfo[stateinfo.Name] = stateinfo;
                    }
                }
            }
        }

        #endregion

        public void Attach(Form frm)
        {
            frm.Load += (sender, e) => this.Restore(frm);
            frm.FormClosed += (sender, e) => this.Save(frm);
        }
        public void Save(Form frm)
        {
            var stateinfo = new StateInfo { Name = frm.Name, WindowState = frm.WindowState };
            // When the form is maximized or minimized, its own bounds describe that state, so
            // RestoreBounds is taken to keep the normal size and place for the next restore.
            if (frm.WindowState != FormWindowState.Normal)
            {
                stateinfo.X = frm.RestoreBounds.X;
                stateinfo.Y = frm.RestoreBounds.Y;
                stateinfo.Width = frm.RestoreBounds.Width;
                stateinfo.Height = frm.RestoreBounds.Height;
            }
            else
            {
                stateinfo.X = frm.Location.X;
                stateinfo.Y = frm.Location.Y;
                stateinfo.Width = frm.Width;
                stateinfo.Height = frm.Height;
            }
            this.dicStateInfo[frm.Name] = stateinfo;
        }

        public bool Restore(Form frm)
        {
            if (!this.dicStateInfo.ContainsKey(frm.Name))
                return false;

            var stateinfo = this.dicStateInfo[frm.Name];
            frm.Location = new Point(stateinfo.X, stateinfo.Y);
            frm.Size = new Size(stateinfo.Width, stateinfo.Height);
            // Window state is applied after the bounds, so a form saved maximized maximizes from
            // its stored normal bounds.
            frm.WindowState = stateinfo.WindowState;
            return true;
        }
    }
}
