/*
 * Shows, for one backup plan's file, which pages changed since the old copy and, for targets that
 * get upload parts planned, which parts would be sent. The constructor fills the path and size
 * labels and starts a BackgroundWorker. Its DoWork scans pages with DifferenceScanner, merges them
 * with stored plan versions and may run MultipartUploadPlanner, whose DataReady events collect
 * changed parts. Scan progress comes back through ReportProgress to drive the bar, timing and
 * speed labels. RunWorkerCompleted then feeds both Differences charts and the size labels and
 * reveals the result controls, while closing the form cancels the scanner and the planner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Dialogs
{
    public class FileDifferences: BaseDialog 
    {
        #region Data members

        /// <summary>
        /// File length read in the constructor; RunWorkerCompleted uses it to trim a short last
        /// page and cap the changed-byte total, and uploadDifferences_SizeChanged uses it when the
        /// page size is 0.
        /// </summary>
        private long fileSize;
        /// <summary>
        /// Passed to the planner's UploadFile and cancelled in OnFormClosing.
        /// </summary>
        private readonly CancelableOperation differentialCalculationCancelable = new CancelableOperation();
        private readonly BackgroundWorker bgWorker;
        /// <summary>
        /// Created on the worker thread in DoWork and null until then, which OnFormClosing and
        /// uploadDifferences_SizeChanged check for.
        /// </summary>
        private DifferenceScanner differentialCalc;
        /// <summary>
        /// Written by DoWork and read by RunWorkerCompleted once the worker has ended.
        /// </summary>
        private uint pageCount;
        private List<PageDifference> modifiedPageIndexes;
        private DateTime bgWorkerStart;
        private BackupPlan fileSourceConfig;
        private MultipartUploadPlanner partials = new MultipartUploadPlanner();
        /// <summary>
        /// Filled by partials_DataReady with changed parts; cleared at the start of DoWork.
        /// </summary>
        private List<RemoteItem> chunksToUpload = new List<RemoteItem>();
        private IContainer components;
        #endregion

        #region Initialization 


        /// <summary>
        /// The file size is read on the UI thread before the worker starts, so fileSize is already
        /// set when the completion handler needs it; the plan is handed to the worker as its
        /// argument.
        /// </summary>
        public FileDifferences(BackupPlan fileSourceConfig)
        {
            InitializeComponent();
            this.fileSourceConfig = fileSourceConfig;
            SetMessage(fileSourceConfig.FilePath);
            SetFileSize(new FileMetadataReader(fileSourceConfig.FilePath).GetSize());

            bgWorker = new BackgroundWorker();
            bgWorker.WorkerReportsProgress = true;
            bgWorker.DoWork += bgWorker_DoWork;
            bgWorker.RunWorkerCompleted += bgWorker_RunWorkerCompleted;
            bgWorker.ProgressChanged += bgWorker_ProgressChanged;

            bgWorker.RunWorkerAsync(fileSourceConfig);
        }

        #endregion

        #region Public methods

        public void SetMessage(string text)
        {
            lbPath.Text = text;
        }

        public void SetBlockSize(uint count)
        {
            uploadDifferences.SelectedBlocksCount = count;
            fileDifferences.SelectedBlocksCount = count;
        }

        public void UpdateSizeLabel(long size)
        {
            // Zero or negative sizes show a plain "0" instead of a formatted size.
            if (size > 0)
            {
                lbModifiedDataSizeVal.Text = DisplayFormatter.FormatSize(size);
                return;
            }
            lbModifiedDataSizeVal.Text = "0";
        }

        public void SetLocalItems(List<PageDifference> pages)
        {
            uploadDifferences.Pages = pages;
        }

        public void SetFileSize(long size)
        {
            fileSize = size;
            fileDifferences.LayoutWidth = size;
            lbFileSizeVal.Text = string.Format("{0} ({1} bytes)", DisplayFormatter.FormatSize(size), size);
        }

        public void UpdateRemainingLabel(long size)
        {
            // Same rule as UpdateSizeLabel, but a positive size also shows its exact byte count.
            if (size > 0)
            {
                lbUploadDataSizeVal.Text = string.Format("{0} ({1} bytes)", DisplayFormatter.FormatSize(size), size);
                return;
            }
            lbUploadDataSizeVal.Text = "0";
        }

        public void SetUploadItems(List<RemoteItem> items)
        {
            fileDifferences.Items = items;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Cancels both the page scan and the part planning so the worker can stop once the dialog
        /// closes. The scanner is disposed when the worker has ended. The base closing logic is not
        /// called here.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (differentialCalc != null)
            {
                differentialCalc.Cancel();
            }
            differentialCalculationCancelable.Cancel();
        }
        
        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
			kbCalculateProgress.Value = e.ProgressPercentage;
			
			DifferenceProgressArgs data = (DifferenceProgressArgs)e.UserState;

			// Elapsed time is cut to whole seconds before display.
			TimeSpan elapsedTime = TimeSpan.FromSeconds((int)DateTime.Now.Subtract(bgWorkerStart).TotalSeconds);
			lbElapsedTime.Text = string.Format(Resources.FileDifferences_ElapsedTime, elapsedTime);
			lbReadSpeed.Text = string.Format(Resources.FileDifferences_DiskReadSpeed, DisplayFormatter.FormatSize((long)data.Speed));

			TimeSpan timeLeft;
			// Time left extrapolates linearly from percent done: 30 s elapsed at 25 % gives
			// 30*100/25 - 30 = 90 s. With no progress yet a one-minute placeholder is shown.
			if (data.Progress > 0)
				timeLeft = TimeSpan.FromSeconds((int)((elapsedTime.TotalSeconds * 100 / data.Progress) - elapsedTime.TotalSeconds));
			else
				timeLeft = new TimeSpan(0, 1, 0);

			lbTimeLeft.Text = string.Format(Resources.FileDifferences_TimeLeft, timeLeft);
        }

        /// <summary>
        /// Runs on the UI thread after the scan, and first lets the scanner's files go. When the
        /// worker stored an exception in Result, only the error is shown and the charts and labels
        /// stay hidden.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (differentialCalc != null)
            {
                differentialCalc.Dispose();
            }

            //show error if it occured
            if (e.Result is Exception)
            {
                ErrorReporter.Show((Exception)e.Result);
                return;
            }

            // SetBlockSize gives both charts the file's page count; uploadDifferences gets the
            // changed pages.
            SetBlockSize(pageCount);
            SetLocalItems(modifiedPageIndexes);

			long modifiedBytes = 0;
			if (modifiedPageIndexes != null)
			{
				// Each changed page first counts as a full page.
				modifiedBytes = (long)modifiedPageIndexes.Count * differentialCalc.PageSize;

				//the last page may be shorter than the page size
                if(modifiedPageIndexes.Count > 0 && modifiedPageIndexes[modifiedPageIndexes.Count - 1].PageIndex + 1 == pageCount)
                {
                    // Example: 4096-byte pages, a 10000-byte file (3 pages), changed pages 0 and 2
                    // give 8192 bytes; the last page holds 10000 % 4096 = 1808, so 8192 + 1808 -
                    // 4096 = 5904. Only the list's final entry is compared with the last page
                    // index.
                    long lastChunkSize = fileSize % differentialCalc.PageSize;
                    if (lastChunkSize > 0)
                        modifiedBytes += lastChunkSize - differentialCalc.PageSize;
                }
				
				// The total shown is capped at the file length.
				UpdateSizeLabel(Math.Min(modifiedBytes, fileSize));
			}

            // For a differential plan, or with a file-system target, no upload parts are planned,
            // so the upload chart is hidden and the changed-page size is shown as the upload size.
            if (fileSourceConfig.PlanOptions.IsDifferential || fileSourceConfig.ConnectionInfo is FileSystemConnection)
            {
                fileDifferences.Visible = false;
				UpdateRemainingLabel(modifiedBytes);
            }
            else
            {
                // Here the upload size is the summed length of the parts kept by
                // partials_DataReady.
                long partDataBytes = 0;
                foreach (RemoteItem partItem in chunksToUpload)
                    partDataBytes += partItem.Length;
                SetUploadItems(chunksToUpload);
                UpdateRemainingLabel(partDataBytes);
            }

            // Swap the progress display for the results: hide the bar and timing labels, show the
            // size labels and enable zoom.
            kbCalculateProgress.Visible = false;
            fileDifferences.Invalidate();
            uploadDifferences.Invalidate();

            lbModifiedDataSizeVal.Visible = true;
            lbFileSize.Enabled = true;
            lbUploadDataSizeVal.Visible = true;
            lbUploadDataSize.Enabled = true;
            btnChartZoomIn.Enabled = true;
            btnChartZoomOut.Enabled = true;
            lbAverageBlockSizeValue.Visible = true;
            lbElapsedTime.Visible = false;
            lbTimeLeft.Visible = false;
            lbReadSpeed.Visible = false;

            // Recompute the average block-size label now that the charts hold their data and the
            // scanner's page size is known.
            uploadDifferences_SizeChanged(this, EventArgs.Empty);
        }

		/// <summary>
        /// Calculate differences
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and leaves its results in fields that RunWorkerCompleted
            // reads. Any exception is logged and stored in e.Result instead of propagating, so the
            // completed handler checks Result rather than e.Error.
            try
            {
                var options = (BackupPlan)e.Argument;

                // Start time for the elapsed and time-left figures in bgWorker_ProgressChanged.
                bgWorkerStart = DateTime.Now;
                chunksToUpload.Clear();
				var info = options.As<CloudFileSource>().GetDifferentialFileInfo();
                differentialCalc = new DifferenceScanner(options.OldFilePath, options.FilePath, info.PageSize);
                differentialCalc.Progress += differentialCalc_Progress;
                pageCount = differentialCalc.PageCount;

                modifiedPageIndexes = new List<PageDifference>();
                List<PageDifference> chunk;
                // The scanner returns changed pages in batches; an empty batch ends the scan.
                while ((chunk = differentialCalc.CalculateDifferentialPartsList()).Count > 0)
                    modifiedPageIndexes.AddRange(chunk);

                List<PageDifference> versions = new List<PageDifference>(options.ConnectionInfo.PlanHistory.GetVersions(info.DifferentialVersions, uint.MaxValue, 0, Int32.MaxValue).Values);
                int versionsCount = versions.Count;

                // With no stored versions and the recorded modify time within 3 seconds of the old
                // file's last write time, the file counts as unchanged and the list is emptied;
                // otherwise scanned and stored pages are combined through DistinctPageIndexes.
                if(versionsCount == 0 && Math.Abs(options.FileDescrEx.ModifyDateUTC.Subtract(new FileMetadataReader(options.OldFilePath).LastWriteTimeUtc).TotalSeconds) < 3.0)
                    modifiedPageIndexes.Clear();
                else
                    modifiedPageIndexes = IDifferenceScanner.DistinctPageIndexes(versions, modifiedPageIndexes);

                // Part planning runs under the same condition RunWorkerCompleted uses to show the
                // upload chart; the part limits come from the connection.
                if (!options.PlanOptions.IsDifferential && !(options.ConnectionInfo is FileSystemConnection))
                {
                    partials.MaxUploadPartCount = options.ConnectionInfo.MaxUploadPartCount;
                    partials.MaxUploadPartSize = options.ConnectionInfo.MaxUploadPartSize;
                    partials.MinUploadPartSize = options.ConnectionInfo.MinUploadPartSize;

                    partials.ChecksumPageSize = differentialCalc.PageSize;
                    partials.DefaultInCloudPartSize = options.ConnectionInfo.DefaultInCloudPartSize;
                    partials.ChunkSize = EngineSettings.Instance.ChunkSize;
                    partials.FileSize = new FileInfo(options.FilePath).Length;

                    // The planner takes bare page indexes, in list order.
                    uint[] modPageIndexes = new uint[modifiedPageIndexes.Count];
                    int index = 0;
                    foreach (PageDifference page in modifiedPageIndexes)
                        modPageIndexes[index++] = page.PageIndex;
                    partials.DifferentialPageIndexes = modPageIndexes;

                    partials.DataReady += partials_DataReady;
                    // Receives the token that OnFormClosing cancels; planned parts arrive through
                    // DataReady.
                    partials.UploadFile(differentialCalculationCancelable);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.WriteException("LBL_FILE_DIFFERENCES", ex);
                e.Result = ex;
            }
        }

        private void partials_DataReady(object sender, ItemCheckedEventArgs e)
        {
			// Only parts whose IChangedItemFilter reports a change are kept; the cast throws
			// InvalidCastException for data that does not implement that interface.
			if (((IChangedItemFilter)e.Data).IsChanged)
				chunksToUpload.Add(e.Data);
        }

        /// <summary>
        /// Report differences calculation progress
        /// </summary>
        private void differentialCalc_Progress(object sender, DifferenceProgressArgs e)
        {
            // ReportProgress hands the report to the UI-thread handler, passing the args as
            // UserState so speed and percent can be read there.
            bgWorker.ReportProgress((int)e.Progress, e);
        }
		
        private void btnChartZoomIn_Click(object sender, EventArgs e)
        {
            // Each click widens the chart by 10 %, e.g. 582 to 640 px; dropping the Right anchor
            // keeps form resizing from undoing the zoom.
            fileDifferences.Width = (int) (fileDifferences.Width*1.1);
            fileDifferences.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        }

        private void btnChartZoomOut_Click(object sender, EventArgs e)
        {
            int width = (int)(fileDifferences.Width * 0.9);
            // Shrinks by 10 % but never below the panel's width; at that floor the Right anchor
            // returns so the chart follows the panel again.
            if (width <= sufel.Width)
            {
                width = sufel.Width;
                fileDifferences.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }

            fileDifferences.Width = width;
        }

        private void FileDifferences_SizeChanged(object sender, EventArgs e)
        {
            // Same floor as zoom-out, applied when the form is resized.
            if (fileDifferences.Width < sufel.Width)
            {
                fileDifferences.Width = sufel.Width;
                fileDifferences.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }           
        }

        private void uploadDifferences_SizeChanged(object sender, EventArgs e)
        {
            // A zero width would divide by zero below, and before DoWork creates the scanner there
            // is no page size to use.
            if (uploadDifferences.Width <= 0)
                return;

			if (differentialCalc == null) return;
			int blockSize = differentialCalc.PageSize;
            // A page size of 0 falls back to one computed from the file length.
            if (blockSize == 0)
                blockSize = IDifferenceScanner.CalculateDifferencesPageSize(fileSize);

            // Bytes per chart pixel: 1000 pages over 585 px with 4096-byte pages gives
            // 1000/585*4096 ≈ 7001.7, shown as 7002; results below 1 show as 1.
            decimal averageSizeOfBlock = (decimal)uploadDifferences.SelectedBlocksCount / uploadDifferences.Width * blockSize;
            int size = (int)Math.Round(averageSizeOfBlock);
            if (size <= 0)
                size = 1;

            lbAverageBlockSizeValue.Text = string.Format(Resources.FileDifferences_SelectedAverageBlockSize, DisplayFormatter.FormatSize(size));
        }

		void fileDifferences_SizeChanged(object sender, EventArgs e) 
        {
            
        }
		
		private void fileDifferences_Load(object sender, EventArgs e)
        {
            // The average label stays unset here until the scanner exists.
            uploadDifferences_SizeChanged(sender, e);
			fileDifferences_SizeChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="This is generated by visual studio editor.")]
		private void InitializeComponent()
		{
            mlbTitle = new System.Windows.Forms.Label();
            lbPath = new System.Windows.Forms.Label();
            lbModifiedDataSize = new System.Windows.Forms.Label();
            uploadDifferences = new TorbeRo.Backup.Console.Controls.Differences();
            fileDifferences = new TorbeRo.Backup.Console.Controls.Differences();
            lbFileSize = new System.Windows.Forms.Label();
            lbFileSizeVal = new System.Windows.Forms.Label();
            lbModifiedDataSizeVal = new System.Windows.Forms.Label();
            lbUploadDataSizeVal = new System.Windows.Forms.Label();
            lbUploadDataSize = new System.Windows.Forms.Label();
            sufel = new System.Windows.Forms.Panel();
            btnChartZoomIn = new System.Windows.Forms.Button();
            btnChartZoomOut = new System.Windows.Forms.Button();
            lbAverageBlockSizeValue = new System.Windows.Forms.Label();
            kbCalculateProgress = new System.Windows.Forms.ProgressBar();
            lbElapsedTime = new System.Windows.Forms.Label();
            lbTimeLeft = new System.Windows.Forms.Label();
            lbReadSpeed = new System.Windows.Forms.Label();
            ButtonsPanel.SuspendLayout();
            sufel.SuspendLayout();
            this.SuspendLayout();
            btnCancel.Location = new System.Drawing.Point(521, 13);
            btnCancel.Visible = false;
            btnOK.Location = new System.Drawing.Point(521, 13);
            btnOK.Text = Resources.BTN_CLOSE;
            bottomLine.Size = new System.Drawing.Size(585, 2);
            ButtonsPanel.Location = new System.Drawing.Point(0, 304);
            ButtonsPanel.Size = new System.Drawing.Size(611, 48);
            mlbTitle.AutoSize = true;
            mlbTitle.Location = new System.Drawing.Point(12, 12);
            mlbTitle.Name = "mlbTitle";
            mlbTitle.Size = new System.Drawing.Size(27, 13);
            mlbTitle.TabIndex = 4;
            mlbTitle.Text = "File:";
            lbPath.Location = new System.Drawing.Point(45, 9);
            lbPath.Name = "lbPath";
            lbPath.Size = new System.Drawing.Size(453, 40);
            lbPath.TabIndex = 5;
            lbModifiedDataSize.AutoSize = true;
            lbModifiedDataSize.Location = new System.Drawing.Point(12, 36);
            lbModifiedDataSize.Name = "lbModifiedDataSize";
            lbModifiedDataSize.Size = new System.Drawing.Size(48, 13);
            lbModifiedDataSize.TabIndex = 6;
            lbModifiedDataSize.Text = "Last file:";
            uploadDifferences.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            uploadDifferences.IsProtected = false;
            uploadDifferences.LayoutWidth = 0L;
            uploadDifferences.Location = new System.Drawing.Point(1, 16);
            uploadDifferences.Name = "uploadDifferences";
            uploadDifferences.Size = new System.Drawing.Size(585, 31);
            uploadDifferences.TabIndex = 7;
            uploadDifferences.SizeChanged += new System.EventHandler(uploadDifferences_SizeChanged);
            fileDifferences.IsProtected = true;
            fileDifferences.LayoutWidth = 0L;
            fileDifferences.Location = new System.Drawing.Point(1, 74);
            fileDifferences.Name = "fileDifferences";
            fileDifferences.Size = new System.Drawing.Size(582, 31);
            fileDifferences.TabIndex = 8;
            fileDifferences.Load += new System.EventHandler(fileDifferences_Load);
            fileDifferences.SizeChanged += new System.EventHandler(fileDifferences_SizeChanged);
            lbFileSize.AutoSize = true;
            lbFileSize.Enabled = false;
            lbFileSize.Location = new System.Drawing.Point(0, 0);
            lbFileSize.Name = "lbFileSize";
            lbFileSize.Size = new System.Drawing.Size(78, 13);
            lbFileSize.TabIndex = 9;
            lbFileSize.Text = "Chart, average:";
            lbFileSizeVal.AutoSize = true;
            lbFileSizeVal.Location = new System.Drawing.Point(66, 36);
            lbFileSizeVal.Name = "lbFileSizeVal";
            lbFileSizeVal.Size = new System.Drawing.Size(36, 13);
            lbFileSizeVal.TabIndex = 10;
            lbFileSizeVal.Text = "label1";
            lbModifiedDataSizeVal.AutoSize = true;
            lbModifiedDataSizeVal.Location = new System.Drawing.Point(84, 0);
            lbModifiedDataSizeVal.Name = "lbModifiedDataSizeVal";
            lbModifiedDataSizeVal.Size = new System.Drawing.Size(36, 13);
            lbModifiedDataSizeVal.TabIndex = 11;
            lbModifiedDataSizeVal.Text = "label1";
            lbModifiedDataSizeVal.Visible = false;
            lbUploadDataSizeVal.AutoSize = true;
            lbUploadDataSizeVal.Location = new System.Drawing.Point(94, 58);
            lbUploadDataSizeVal.Name = "lbUploadDataSizeVal";
            lbUploadDataSizeVal.Size = new System.Drawing.Size(13, 13);
            lbUploadDataSizeVal.TabIndex = 13;
            lbUploadDataSizeVal.Text = "0";
            lbUploadDataSizeVal.Visible = false;
            lbUploadDataSize.AutoSize = true;
            lbUploadDataSize.Enabled = false;
            lbUploadDataSize.Location = new System.Drawing.Point(0, 58);
            lbUploadDataSize.Name = "lbUploadDataSize";
            lbUploadDataSize.Size = new System.Drawing.Size(84, 13);
            lbUploadDataSize.TabIndex = 12;
            lbUploadDataSize.Text = "Data to upload:";
            sufel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            sufel.AutoScroll = true;
            sufel.Controls.Add(uploadDifferences);
            sufel.Controls.Add(fileDifferences);
            sufel.Controls.Add(lbFileSize);
            sufel.Controls.Add(lbModifiedDataSizeVal);
            sufel.Controls.Add(lbUploadDataSizeVal);
            sufel.Controls.Add(lbUploadDataSize);
            sufel.Location = new System.Drawing.Point(12, 78);
            sufel.Name = "sufel";
            sufel.Size = new System.Drawing.Size(584, 120);
            sufel.TabIndex = 14;
            btnChartZoomIn.Enabled = false;
            btnChartZoomIn.Location = new System.Drawing.Point(12, 213);
            btnChartZoomIn.Name = "btnChartZoomIn";
            btnChartZoomIn.Size = new System.Drawing.Size(75, 23);
            btnChartZoomIn.TabIndex = 15;
            btnChartZoomIn.Text = "Zoom In";
            btnChartZoomIn.UseVisualStyleBackColor = true;
            btnChartZoomIn.Click += new System.EventHandler(btnChartZoomIn_Click);
            btnChartZoomOut.Enabled = false;
            btnChartZoomOut.Location = new System.Drawing.Point(94, 213);
            btnChartZoomOut.Name = "btnChartZoomOut";
            btnChartZoomOut.Size = new System.Drawing.Size(75, 23);
            btnChartZoomOut.TabIndex = 16;
            btnChartZoomOut.Text = "Zoom Out";
            btnChartZoomOut.UseVisualStyleBackColor = true;
            btnChartZoomOut.Click += new System.EventHandler(btnChartZoomOut_Click);
            lbAverageBlockSizeValue.AutoSize = true;
            lbAverageBlockSizeValue.Location = new System.Drawing.Point(184, 218);
            lbAverageBlockSizeValue.Name = "lbAverageBlockSizeValue";
            lbAverageBlockSizeValue.Size = new System.Drawing.Size(65, 13);
            lbAverageBlockSizeValue.TabIndex = 17;
            lbAverageBlockSizeValue.Text = "label2";
            lbAverageBlockSizeValue.Visible = false;
            kbCalculateProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            kbCalculateProgress.Location = new System.Drawing.Point(12, 271);
            kbCalculateProgress.Name = "kbCalculateProgress";
            kbCalculateProgress.Size = new System.Drawing.Size(585, 23);
            kbCalculateProgress.Step = 1;
            kbCalculateProgress.TabIndex = 19;
            lbElapsedTime.Location = new System.Drawing.Point(12, 255);
            lbElapsedTime.Name = "lbElapsedTime";
            lbElapsedTime.Size = new System.Drawing.Size(166, 13);
            lbElapsedTime.TabIndex = 20;
            lbElapsedTime.Text = "Elapsed time: 00:00:00";
            lbTimeLeft.Location = new System.Drawing.Point(184, 255);
            lbTimeLeft.Name = "lbTimeLeft";
            lbTimeLeft.Size = new System.Drawing.Size(166, 13);
            lbTimeLeft.TabIndex = 20;
            lbTimeLeft.Text = "Estimated Time left: 00:00:00";
            lbReadSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            lbReadSpeed.Location = new System.Drawing.Point(356, 255);
            lbReadSpeed.Name = "lbReadSpeed";
            lbReadSpeed.Size = new System.Drawing.Size(240, 13);
            lbReadSpeed.TabIndex = 20;
            lbReadSpeed.Text = "Read speed:";
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(611, 352);
            Controls.Add(lbReadSpeed);
            Controls.Add(lbTimeLeft);
            Controls.Add(lbElapsedTime);
            Controls.Add(kbCalculateProgress);
            Controls.Add(lbAverageBlockSizeValue);
            Controls.Add(btnChartZoomIn);
            Controls.Add(btnChartZoomOut);
            Controls.Add(sufel);
            Controls.Add(lbFileSizeVal);
            Controls.Add(lbModifiedDataSize);
            Controls.Add(mlbTitle);
            Controls.Add(lbPath);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            MaximumSize = new System.Drawing.Size(4000, 390);
            MinimumSize = new System.Drawing.Size(617, 390);
            Name = "FileDifferences";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            Text = "File Differences";
            SizeChanged += new System.EventHandler(FileDifferences_SizeChanged);
            Controls.SetChildIndex(lbPath, 0);
            Controls.SetChildIndex(mlbTitle, 0);
            Controls.SetChildIndex(lbModifiedDataSize, 0);
            Controls.SetChildIndex(lbFileSizeVal, 0);
            Controls.SetChildIndex(sufel, 0);
            Controls.SetChildIndex(ButtonsPanel, 0);
            Controls.SetChildIndex(btnChartZoomOut, 0);
            Controls.SetChildIndex(btnChartZoomIn, 0);
            Controls.SetChildIndex(lbAverageBlockSizeValue, 0);
            Controls.SetChildIndex(kbCalculateProgress, 0);
            Controls.SetChildIndex(lbElapsedTime, 0);
            Controls.SetChildIndex(lbTimeLeft, 0);
            Controls.SetChildIndex(lbReadSpeed, 0);
            ButtonsPanel.ResumeLayout(false);
            sufel.ResumeLayout(false);
            sufel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        private Label mlbTitle;
        private Label lbPath;
        private Label lbModifiedDataSize;
        private Label lbFileSize;
        private Label lbFileSizeVal;
        private Label lbModifiedDataSizeVal;
        private Label lbUploadDataSizeVal;
        private Label lbUploadDataSize;
        private Differences uploadDifferences;
        private Differences fileDifferences;
        private Panel sufel;
        private Button btnChartZoomIn;
        private Button btnChartZoomOut;
        private Label lbAverageBlockSizeValue;
        private ProgressBar kbCalculateProgress;
        private Label lbElapsedTime;
        private Label lbTimeLeft;
        private Label lbReadSpeed;
        #endregion
    }
}
