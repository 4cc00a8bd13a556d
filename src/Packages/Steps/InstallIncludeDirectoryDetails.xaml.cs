/*
 * Counts the files and total bytes under a directory on a background worker and exposes the
 * results as bindable display properties, with a busy flag while the count runs. Loading starts
 * when FileName changes or when the control becomes visible. If FileName is not an existing
 * directory, the count can fall back to its containing folder. The worker sends a bool to toggle
 * IsBusy and a shared counts object for the numbers through ProgressChanged, which raises them on
 * the thread that started the worker. A run still in progress is cancelled, and a one-shot timer
 * retries a second later.
 */
namespace QuabeNix.QuaneVik.Packages.Steps {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;

    using QuabeNix.Controls;
    using QuabeNix.Diagnostics;

    /// <summary>
    ///     <para>Interaction logic for InstallIncludeDirectoryDetails.xaml.</para>
    /// </summary>
    internal sealed partial class InstallIncludeDirectoryDetails : AAUserControl {
        /// <summary>
        /// Defaults to true: when FileName names a file rather than a directory, the file's
        /// directory is counted instead.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty AllowFindingDirectoryOfFileProperty = DependencyProperty.Register(
            "AllowFindingDirectoryOfFile", typeof(bool), typeof(InstallIncludeDirectoryDetails), new FrameworkPropertyMetadata(true, null)
        );
        /// <summary>
        /// Holds preformatted display text and starts at "0" before any count arrives.
        /// </summary>
        public static readonly DependencyProperty FileCountProperty = DependencyProperty.Register(
            "FileCount", typeof(string), typeof(InstallIncludeDirectoryDetails), new FrameworkPropertyMetadata("0")
        );
        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register(
            "FileName", typeof(string), typeof(InstallIncludeDirectoryDetails), new FrameworkPropertyMetadata(null)
        );
        public static readonly DependencyProperty FileSizeProperty = DependencyProperty.Register(
            "FileSize", typeof(string), typeof(InstallIncludeDirectoryDetails), new FrameworkPropertyMetadata(null)
        );
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            "IsBusy", typeof(bool), typeof(InstallIncludeDirectoryDetails), new FrameworkPropertyMetadata(false)
        );
        [NotNull]
        public static readonly DependencyProperty DirectoryExistsProperty = DependencyProperty.Register(
            "DirectoryExists", typeof(bool), typeof(InstallIncludeDirectoryDetails), new FrameworkPropertyMetadata(false, null)
        );

        /// <summary>
        /// Running totals for one worker run. The same instance is changed by the worker thread and
        /// passed to ProgressChanged as user state, and LastProgress throttles how often it is
        /// reported.
        /// </summary>
        private sealed class FileCounts {
            public FileCounts() {
                LastProgress = DateTime.Now;
            }

            public int Count { get; set; }
            public bool DirectoryExists { get; set; }
            public DateTime LastProgress { get; set; }
            public long Size { get; set; }
        }

        [NotNull]
        private readonly SafeDispatcherTimer _delayedStartLoading = new SafeDispatcherTimer();
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        /// <summary>
        ///     Initializes a new instance of <see cref="InstallIncludeDirectoryDetails"/>.
        /// </summary>
        public InstallIncludeDirectoryDetails() {
            InitializeComponent();

            // Progress reporting must be on because both the busy flag and the counts travel
            // through ReportProgress; cancellation support is needed for the CancelAsync call in
            // StartLoading.
            _worker.WorkerReportsProgress = true;
            _worker.DoWork += _worker_DoWork;
            _worker.ProgressChanged += _worker_ProgressChanged;
            _worker.WorkerSupportsCancellation = true;
            // A one-shot, one-second timer used to retry StartLoading after cancelling a worker
            // that was still busy.
            _delayedStartLoading.TickOnce = true;
            _delayedStartLoading.Interval = TimeSpan.FromSeconds(1);
            _delayedStartLoading.Tick.Published += (sender, args) => StartLoading();
        }

        public bool AllowFindingDirectoryOfFile {
            [DebuggerStepThrough]
            get { return (bool)GetValue(AllowFindingDirectoryOfFileProperty); }
            [DebuggerStepThrough]
            set { SetValue(AllowFindingDirectoryOfFileProperty, value); }
        }

        public bool DirectoryExists {
            [DebuggerStepThrough]
            get { return (bool)GetValue(DirectoryExistsProperty); }
            [DebuggerStepThrough]
            set { SetValue(DirectoryExistsProperty, value); }
        }

        public string FileCount {
            get { return (string)GetValue(FileCountProperty); }
            set { SetValue(FileCountProperty, value); }
        }

        public string FileName {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        public string FileSize {
            get { return (string)GetValue(FileSizeProperty); }
            set { SetValue(FileSizeProperty, value); }
        }

        public bool IsBusy {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e) {
            var counts = new FileCounts();
            try {
                // Turns IsBusy on before any file system access happens.
                _worker.ReportProgress(0, true);

                counts.DirectoryExists = e.Argument.AsString().SafeDirectoryExists();
                if (counts.DirectoryExists == false) {
                    // Returning here still runs the finally block, so the UI receives
                    // DirectoryExists false, zero counts and a cleared busy flag.
                    return;
                }

                // report that the directory exists
                _worker.ReportProgress(0, counts);
                LoadFiles(e.Argument.AsString(), counts);
            }
            catch (Exception ex) {
                Log.Current.Error(ex);
            }
            finally {
                // The final counts are sent here whatever happened, skipping the one-second
                // throttle, and only then is the busy flag cleared, so the totals are on screen
                // before IsBusy turns off.
                _worker.ReportProgress(0, counts);
                _worker.ReportProgress(0, false);
            }
        }

        private void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            // The type of the user state decides the update: a bool sets IsBusy, and a FileCounts
            // updates the existence flag, count text and size text.
            if (e.UserState is bool) {
                IsBusy = (bool)e.UserState;
            }
            else if (e.UserState is FileCounts) {
                DirectoryExists = ((FileCounts)e.UserState).DirectoryExists;
                FileCount = "1 File".Plural("{0:#,##0} Files", ((FileCounts)e.UserState).Count);
                FileSize = Formatting.FileSize(((FileCounts)e.UserState).Size);
            }
        }

        /// <summary>
        /// Walks depth-first: files in this directory first, then each subdirectory, all adding
        /// into the same counts; a path that no longer exists is skipped without error.
        /// </summary>
        private void LoadFiles(string path, FileCounts counts) {
            if (Directory.Exists(path)) {
                foreach (string fileName in Directory.GetFiles(path)) {
                    // Checked on every file so that a cancel from StartLoading stops the walk
                    // promptly; returning here also skips this level's subdirectories.
                    if (_worker.CancellationPending) {
                        return;
                    }
                    var info = new FileInfo(fileName);
                    counts.Count++;
                    counts.Size += info.Length;
                    ReportProgress(counts);
                }
                foreach (string directory in Directory.GetDirectories(path)) {
                    // Breaking out here ends this level, and the outer levels check the same flag,
                    // so the whole walk stops.
                    if (_worker.CancellationPending) {
                        break;
                    }
                    LoadFiles(directory, counts);
                }
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);

            if (e.Property == FileNameProperty) {
                StartLoading();
            }
            else if (e.Property == IsVisibleProperty && IsVisible) {
                StartLoading();
            }
        }

        private void ReportProgress(FileCounts counts) {
            // Reports at most about once a second. If the last report was 0.4 seconds ago nothing
            // is sent, and the counts keep growing until a later file passes the 1.0 second mark.
            if (counts.LastProgress.Elapsed().TotalSeconds > 1.0) {
                _worker.ReportProgress(0, counts);
                counts.LastProgress = DateTime.Now;
            }
        }

        private void StartLoading() {
            // A hidden control does no work; becoming visible calls StartLoading again through
            // OnPropertyChanged.
            if (IsVisible == false) {
                return;
            }

            // If the name is not an existing directory, use the directory of the file
            string path = FileName;
            // The path is replaced by its directory part only when this is allowed and FileName is
            // not an existing directory.
            if (AllowFindingDirectoryOfFile && !FileName.SafeDirectoryExists()) {
                path = FileName.TryGetDirectoryName();
            }

            // A busy worker can't be started again, so it is asked to cancel and the timer calls
            // StartLoading a second later. That retry rebuilds the path from whatever FileName
            // holds then.
            if (_worker.IsBusy) {
                _worker.CancelAsync();
                _delayedStartLoading.Start();
            }
            else {
                _worker.RunWorkerAsync(path);
            }
        }
    }
}
