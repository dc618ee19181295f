/*
 * Runs a batch export of operational template (.opt) files on a BackgroundWorker, so the UI stays
 * responsive. Run stores the templates, destination folder and owning tab, then starts the worker.
 * DoWork writes one file per template and reports a percentage. ProgressChanged shows that
 * percentage in the tab title, and RunWorkerCompleted restores the title and shows any error. The
 * constructor wires the handlers once, so one instance can be reused for later runs, but only once
 * IsBusy is false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DesignByContract;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using OpenEhr.V1.Its.Xml.AM;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool
{
    public class ExportMultipleOptFilesWorker
    {
        private List<TemplateIdAtFileSystem> templates;
        private string destinationDirectory;
        private DockContent parent;
        private String originalTabText;

        /// <summary>
        /// Setup the background worker from the specified parameters
        /// </summary>
        public void Run(List<TemplateIdAtFileSystem> templates,
            string destinationDirectory,
            DockContent parent)
        {
            Check.Require(templates != null, "Templates must not be null.");
            Check.Require(!string.IsNullOrEmpty(destinationDirectory), "Destination directory must not be null or empty.");
            Check.Require(parent != null, "parent must not be null.");

            this.templates = templates;
            this.destinationDirectory = destinationDirectory;
            this.parent = parent;
            // Saved so progress text can be built from it and the title restored when the worker
            // finishes.
            this.originalTabText = parent.TabText;

            // BackgroundWorker throws if it is started while still busy.
            worker.RunWorkerAsync();
        }

        //the worker
        private readonly BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Initialise the background worker
        /// </summary>
        public ExportMultipleOptFilesWorker()
        {
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        /// <summary>
        /// Indicates whether or not the worker is currently running
        /// </summary>
        public bool IsBusy
        {
            get { return worker.IsBusy; }
        }

        /// <summary>
        /// Cancel a currently running background operation
        /// </summary>
        public void Cancel()
        {
            // CancelAsync only raises CancellationPending. The loop checks it before each
            // template, so the file in progress still completes.
            if (worker.IsBusy)
                worker.CancelAsync();
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            parent.TabText = originalTabText;
            // Error is set when DoWork threw. A cancelled run shows no message.
            if (e.Error != null)
            {
                MessageBox.Show(string.Format(InternationalisationText.ExportOPTFailed, e.Error.Message), InternationalisationText.Error);
            }
        }

        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // set the progress bar
            parent.TabText = string.Format(InternationalisationText.OptBuilderStatus, originalTabText, e.ProgressPercentage);
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker runs on a pool thread, so its culture is switched for the export and
            // restored in finally.
            CultureInfo current = Thread.CurrentThread.CurrentCulture;
            try
            {
                if (Program.Culture != null)
                {
                    Thread.CurrentThread.CurrentCulture = Program.Culture;
                }
                OperationalTemplateBuilder.CallingSoftwareVersion =
                    string.Format("Contoso Template Designer {0}", ApplicatonVersion.LongValue);

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = Encoding.UTF8;
                
                worker.ReportProgress(0);
                for (int templateIndex = 0; templateIndex < templates.Count; templateIndex++)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }

                    // For example, "x/blood.oet" becomes "blood.opt" in the destination folder.
                    // Templates sharing a file name write to the same path, and the later one
                    // replaces the earlier.
                    string optPath = Path.ChangeExtension(Path.GetFileName(templates[templateIndex].TemplatePath), "opt");
                    string fullOptPath = Path.Combine(destinationDirectory, optPath);
                    // Create replaces any existing file. The using block closes the writer even
                    // when BuildXml throws, and such an exception ends the batch and reaches the
                    // completion handler.
                    using (XmlWriter writer = XmlWriter.Create(fullOptPath, settings))
                    {
                        TEMPLATE_ID templateId = new TEMPLATE_ID();
                        templateId.value = templates[templateIndex].Guid;
                        OperationalTemplateBuilder.BuildXml(
                            Program.templateDesigner.windowsManager.Repository,
                            templateId,
                            writer);
                    }

                    // set the progress bar
                    int percent = (templateIndex + 1) * 100 / templates.Count;
                    // Integer percentage: for 3 templates this gives 33, 66, 100. An empty list
                    // reports only the initial 0.
                    worker.ReportProgress(percent);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = current;
            }
        }
    }
}
