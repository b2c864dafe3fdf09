/*
 * Restores the instance windows listed in instances.xml when the form loads, opens a fresh window
 * on each button click, and on closing flags the exit in Globals, closes every open FormMain and
 * then writes Globals.instances back to the same file. The save happens in FormClosed, which runs
 * after FormClosing, so the list the child windows fill as they close is complete before it is
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using ReaderUtils;

namespace dummyReader
{
    /// <summary>
    /// The main window: opens the saved instances, makes new ones and saves them all on exit.
    /// </summary>
    public class FormInstances : Form
    {
        private const string INSTANCES_FILE = "instances.xml";
        /// <summary>
        /// One serializer for the list type is built once and used for both reading and writing, so
        /// the file round-trips.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<Instance>));
        private Button buttonNewInstance;

        public FormInstances()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.buttonNewInstance = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonNewInstance
            // 
            this.buttonNewInstance.Location = new System.Drawing.Point(12, 12);
            this.buttonNewInstance.Name = "buttonNewInstance";
            this.buttonNewInstance.Size = new System.Drawing.Size(200, 30);
            this.buttonNewInstance.Text = "New Instance";
            this.buttonNewInstance.Click += new System.EventHandler(this.buttonNewInstance_Click);
            // 
            // FormInstances
            // 
            this.ClientSize = new System.Drawing.Size(224, 54);
            this.Controls.Add(this.buttonNewInstance);
            this.Name = "FormInstances";
            this.Text = "dummyReader";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormInstances_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormInstances_FormClosed);
            this.Load += new System.EventHandler(this.FormInstances_Load);
            this.ResumeLayout(false);
        }

        private void FormInstances_Load(object sender, EventArgs e)
        {
            List<Instance> instances = new List<Instance>();
            if (File.Exists(INSTANCES_FILE))
            {
                using (StreamReader reader = new StreamReader(INSTANCES_FILE))
                {
                    instances = (List<Instance>)serializer.Deserialize(reader);
                }
            }

            // With nothing saved, one instance starts with the form's own defaults.
            if (instances.Count == 0) new FormMain().Show();
            foreach (Instance instance in instances)
            {
                FormMain formMain = new FormMain();
                formMain.Settings(instance);
                formMain.Show();
            }
        }

        private void buttonNewInstance_Click(object sender, EventArgs e)
        {
            new FormMain().Show();
        }

        private void FormInstances_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each FormMain adds its Instance to Globals.instances as it closes.
            Globals.exit = true;
            // ToList takes a copy because each closed window leaves Application.OpenForms, which
            // would change the collection while it is enumerated.
            foreach (FormMain formMain in Application.OpenForms.OfType<FormMain>().ToList())
            {
                formMain.Close();
            }
        }

        private void FormInstances_FormClosed(object sender, FormClosedEventArgs e)
        {
            using (StreamWriter writer = new StreamWriter(INSTANCES_FILE))
            {
                serializer.Serialize(writer, Globals.instances);
            }
        }
    }
}
