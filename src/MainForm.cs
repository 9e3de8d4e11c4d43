/*
 * A WinForms window that takes timed still pictures from the first video input device through
 * DirectShow. On load it restores settings from a text file, then builds one filter graph: capture
 * filter, then an RGB24 sample grabber, then a video window drawn inside PB_IMAGE. Start launches
 * a worker thread that, once every interval, allocates frameArray, arms the grabber's BufferCB and
 * runs the graph. BufferCB copies a single frame and posts OnCaptureDone to the window's thread.
 * That method turns the bottom-up buffer into a Bitmap, shows it, saves it as a numbered JPEG in a
 * thousand-file subfolder, updates the status labels, advances or wraps the file number and stops
 * the graph until the next pass.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using DShowNET;
using DShowNET.Device;
using System.Drawing.Imaging;


namespace MelleNor
{
    /// <summary>
    /// DirectShow ·DX上で，画像をリアルタイムにキャプチャーするクラス．
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form, ISampleGrabberCB
    {
        #region ■■フィールド／プロパティ／列挙型定義 ■■

        /// <summary>
        /// Win32 window styles, combined in Init_DirectShow so the renderer's video window becomes
        /// a clipped child of PB_IMAGE.
        /// </summary>
        private const int WS_CHILD = 0x40000000;
        private const int WS_CLIPCHILDREN = 0x02000000;
        /// <summary>
        /// One above WM_APP (0x8000), the start of the application-defined range; it is handed to
        /// SetNotifyWindow as the message the graph posts its events with.
        /// </summary>
        public const int WM_GRAPHNOTIFY = 0x8001;

        // 付帯処理
        private string SettingFileName = "setting.txt";

        /// <summary>
        /// 出力先フォルダ
        /// </summary>
        private string OutPutFolder = "";
        /// <summary>
        /// ファイル番号
        /// </summary>
        private int FileNum = 1;
        /// <summary>
        /// 保存タイプ（0:無制限 1:ループ）
        /// </summary>
        private int SaveType = 0; // 0none:Eternal
        /// <summary>
        /// ファイル番号ループ値：最大
        /// </summary>
        private int FileNum_Max = 10000;
        /// <summary>
        /// 空き容量比率
        /// </summary>
        private double FreeSpaceRatio;

        /// <summary>
        /// アクティブフラグ
        /// </summary>
        private bool activeFlag = false;
        /// <summary>
        /// キャプチャーフラグ
        /// </summary>
        private bool capturedFlag = false;
        /// <summary>
        /// キャプチャーフラグ (反映済み)
        /// </summary>
        private bool updatedFlag = false;

        /// <summary>
        /// キャプチャー中画像
        /// </summary>
        private object captureObject = null;
        /// <summary>
        /// キャプチャーした画像
        /// </summary>
        private Bitmap capturedBitmap = null;

        /// <summary>
        /// スレッド待機時間
        /// </summary>
        private int threadWait = 1000;
        /// <summary>
        /// タイマースレッド
        /// </summary>
        private Thread timerThread;


	    // DirectShow オブジェクト
        /// <summary>
        /// カメラ選定リスト
        /// </summary>
        private ArrayList captureDevices = null;

        /// <summary>
        /// キャプチャーフィルター
        /// </summary>
        private IBaseFilter captureFilter = null;
        /// <summary>
        /// グラフビルダー（フィルター管理）
        /// </summary>
        private IGraphBuilder graphBuilder = null;
        /// <summary>
        /// ビデオウィンドウ
        /// </summary>
        private IVideoWindow videoWindow = null;
        /// <summary>
        /// メディアコントロール
        /// </summary>
        private IMediaControl mediaControl = null;
        /// <summary>
        /// メディアイベント
        /// </summary>
        private IMediaEventEx mediaEvent = null;
        /// <summary>
        /// ビデオ情報ヘッダー
        /// </summary>
        private VideoInfoHeader videoInfoHeader = null;
        /// <summary>
        /// キャプチャーグラフビルダー
        /// </summary>
        private ICaptureGraphBuilder2 captureGraphBuilder = null;
        /// <summary>
        /// サンプルグラバー
        /// </summary>
        private ISampleGrabber sampleGrabber = null;
        /// <summary>
        /// グラバーフィルター
        /// </summary>
        private IBaseFilter grabFilter=null;

        /// <summary>
        /// COMメソッド正否
        /// </summary>
        private int result;

        /// <summary>
        /// フレームバッファ
        /// </summary>
        private byte[] frameArray = null;

        /// <summary>
        /// PictureBoxにイメージを返すプロパティ
        /// </summary>
        public Image PictureBoxImage
        {
          // Read and replaced only from code that runs on the window's thread: the BeginInvoke
          // delegate in StartGrabber, and OnCaptureDone.
          get{ return PB_IMAGE.Image; }
          set{ PB_IMAGE.Image = value; }
        }

        #endregion

        #region Windows コンポーネント デザイナ変数 ----
        /// <summary>
        /// 画像PictureBox
        /// </summary>
        private PictureBox PB_IMAGE;
        /// <summary>
        /// プロセス終了ボタン
        /// </summary>
        private Button B_END;
        private GroupBox GB_IO_SETTING;
        private GroupBox GB_MAIN_CONTROL;
        private TextBox TB_OUTPUT_FOLDER;
        private Button B_OUTPUT_FOLDER;
        private Button B_TEST_GRABBING_STOP;
        private Button B_OPEN_FOLDER;
        private Label label1;
        private ComboBox CB_SAVE_INTERVAL;
        private Label label2;
        private Button B_EXEC_START;
        private Label label3;
        private RadioButton RB_FNLOOP_TYPE2;
        private RadioButton RB_FNLOOP_TYPE1;
        private Button B_EXEC_STOP;
        private GroupBox GB_OPERATION_SETTING;
        private ComboBox CB_CAMERA_LIST;
        private Label label4;
        private Button B_TEST_GRABBING_START;
        private GroupBox GB_STATUS;
        private Label label5;
        private Label label6;
        private Label L_FREESPACE;
        private Label L_FILEINDEX;
        private TextBox TB_RESO_Y;
        private TextBox TB_RESO_X;
        private Label label8;
        private Label label7;
        private TextBox TB_LOOP_MAX;
        private Label label9;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region 初期化処理 ----
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Settings are loaded first because Init_DirectShow reads TB_RESO_X and TB_RESO_Y when it
        /// sets the capture format, so a saved resolution takes effect only at startup.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // 設定読み込み
            Load_Settings();

	        // グラフオブジェクトの初期化
	        Init_DirectShow();
	
        }

        /// <summary>
        /// 設定読み込み
        /// </summary>
        private void Load_Settings()
        {
            // On a first run there is no file, and the designer defaults stay: 640 x 480,
            // unlimited numbering, no interval selected.
            if (System.IO.File.Exists(SettingFileName) == false)
            {
                return;
            }

            // One value per line, in the same order Save_Settings writes them: folder, interval
            // index, loop type, width, height, loop maximum.
            StreamReader data = new StreamReader(SettingFileName);

            TB_OUTPUT_FOLDER.Text = data.ReadLine();
            // A stored -1 (nothing was selected) reads back as no selection; a non-numeric line
            // makes int.Parse throw, and so does a missing one, because ReadLine then returns
            // null.
            CB_SAVE_INTERVAL.SelectedIndex = int.Parse(data.ReadLine());

            // Any value other than "0", including null at the end of the file, selects loop mode.
            if (data.ReadLine() == "0")
            {
                RB_FNLOOP_TYPE1.Checked = true;
            }
            else
            {
                RB_FNLOOP_TYPE2.Checked = true;
            }

            TB_RESO_X.Text = data.ReadLine();
            TB_RESO_Y.Text = data.ReadLine();
            TB_LOOP_MAX.Text = data.ReadLine();

            data.Close();
        }

        /// <summary>
        /// 設定を保存
        /// </summary>
        private void Save_Settings()
        {
            // The relative name resolves against the current working directory, and the file is
            // overwritten each time.
            StreamWriter data = new StreamWriter(SettingFileName);

            data.WriteLine(TB_OUTPUT_FOLDER.Text);
            // The index is stored rather than the text, and it is -1 when no interval is chosen.
            data.WriteLine(CB_SAVE_INTERVAL.SelectedIndex.ToString());

            if(RB_FNLOOP_TYPE1.Checked == true)
            {
                data.WriteLine("0");
            }
            else
            {
                data.WriteLine("1");
            }

            data.WriteLine(TB_RESO_X.Text);
            data.WriteLine(TB_RESO_Y.Text);
            data.WriteLine(TB_LOOP_MAX.Text);
            // Twenty filler lines follow the six values; Load_Settings reads only the first six.
            for (int n=0;n<20;n++)
            {
                data.WriteLine("---");
            }
            data.Close();
        }

        /// <summary>
        /// DirectShow グラフ初期化（カメラ選択・解像度設定・グラバー接続・ビデオウィンドウ設定）
        /// </summary>
        private void Init_DirectShow()
        {
            // Every failing HRESULT below becomes an exception through Marshal.ThrowExceptionForHR
            // and is shown here, so the steps after it are skipped and their fields stay null.
            try
            {
                // カメラ一覧
                if (DsDev.GetDevicesOfCat(FilterCategory.VideoInputDevice, out captureDevices) == false)
                {
                    // Returning here leaves graphBuilder, mediaControl and sampleGrabber null, and
                    // StartGrabber and OnCaptureDone check for that.
                    MessageBox.Show("カメラが見つかりません．");
                    return;
                }
                foreach (DsDevice device in captureDevices)
                {
                    CB_CAMERA_LIST.Items.Add(device.Name);
                }
                // The list only displays names; it is disabled in the designer, and index 0
                // matches the device bound below as captureDevices[0].
                CB_CAMERA_LIST.SelectedIndex = 0;

                // グラフ／キャプチャーグラフビルダー／サンプルグラバー生成
                Guid clsid = Clsid.FilterGraph;
                Guid riid = typeof(IGraphBuilder).GUID;
                // Each COM object is created from its class id together with the interface id
                // wanted back.
                graphBuilder = (IGraphBuilder)DsBugWO.CreateDsInstance(ref clsid, ref riid);
                clsid = Clsid.CaptureGraphBuilder2;
                riid = typeof(ICaptureGraphBuilder2).GUID;
                captureGraphBuilder = (ICaptureGraphBuilder2)DsBugWO.CreateDsInstance(ref clsid, ref riid);
                clsid = Clsid.SampleGrabber;
                riid = typeof(ISampleGrabber).GUID;
                sampleGrabber = (ISampleGrabber)DsBugWO.CreateDsInstance(ref clsid, ref riid);

                // These casts query further interfaces of the single filter-graph object, so
                // control, window and events all act on the same graph.
                mediaControl = (IMediaControl)graphBuilder;
                videoWindow = (IVideoWindow)graphBuilder;
                mediaEvent = (IMediaEventEx)graphBuilder;
                grabFilter = (IBaseFilter)sampleGrabber;

                // 先頭のカメラをキャプチャーフィルターに
                object o;
                riid = typeof(IBaseFilter).GUID;
                ((DsDevice)captureDevices[0]).Mon.BindToObject(null, null, ref riid, out o);
                captureFilter = (IBaseFilter)o;

                // The builder must be attached to the graph, and both filters added, before
                // FindInterface and RenderStream can work on them.
                result = captureGraphBuilder.SetFiltergraph(graphBuilder);
                if (result < 0) Marshal.ThrowExceptionForHR(result);
                result = graphBuilder.AddFilter(captureFilter, "Video Capture");
                if (result < 0) Marshal.ThrowExceptionForHR(result);
                result = graphBuilder.AddFilter(grabFilter, "Grabber");
                if (result < 0) Marshal.ThrowExceptionForHR(result);

                // 解像度設定（数値でなければカメラの既定のまま）
                int x, y;
                // Both boxes must parse as integers; otherwise the camera keeps its default
                // format. The format is set before RenderStream because pins connect using the
                // format in force at that point.
                if (int.TryParse(TB_RESO_X.Text, out x) && int.TryParse(TB_RESO_Y.Text, out y))
                {
                    Guid cat = PinCategory.Capture;
                    Guid med = MediaType.Video;
                    riid = typeof(IAMStreamConfig).GUID;
                    result = captureGraphBuilder.FindInterface(ref cat, ref med, captureFilter, ref riid, out o);
                    if (result < 0) Marshal.ThrowExceptionForHR(result);
                    IAMStreamConfig streamConfig = (IAMStreamConfig)o;

                    AMMediaType format;
                    result = streamConfig.GetFormat(out format);
                    if (result < 0) Marshal.ThrowExceptionForHR(result);
                    // The pin's current VIDEOINFOHEADER is read, edited, and written back into the
                    // same unmanaged block before SetFormat. The block is freed before the result
                    // is checked, so it is released on success and on failure alike.
                    VideoInfoHeader v = (VideoInfoHeader)Marshal.PtrToStructure(format.formatPtr, typeof(VideoInfoHeader));
                    v.BmiHeader.Width = x;
                    v.BmiHeader.Height = y;
                    v.BmiHeader.BitCount = 24;
                    // Three bytes per pixel with no row padding: 640 x 480 gives 921600 bytes.
                    v.BmiHeader.ImageSize = x * y * 3;
                    Marshal.StructureToPtr(v, format.formatPtr, false);
                    format.subType = MediaSubType.RGB24;
                    result = streamConfig.SetFormat(format);
                    DsUtils.FreeAMMediaType(format);
                    if (result < 0) Marshal.ThrowExceptionForHR(result);
                }

                // グラバーを RGB24 でプレビューピンに接続
                AMMediaType media = new AMMediaType();
                media.majorType = MediaType.Video;
                media.subType = MediaSubType.RGB24;
                result = sampleGrabber.SetMediaType(media);
                if (result < 0) Marshal.ThrowExceptionForHR(result);
                Guid preview = PinCategory.Preview;
                Guid video = MediaType.Video;
                // With a null sink, the preview stream runs capture filter to grabber to the
                // default renderer, and that renderer's window is the one placed in PB_IMAGE
                // below.
                result = captureGraphBuilder.RenderStream(ref preview, ref video, captureFilter, grabFilter, null);
                if (result < 0) Marshal.ThrowExceptionForHR(result);

                // 接続されたフォーマット（ビデオ情報ヘッダー）
                result = sampleGrabber.GetConnectedMediaType(media);
                if (result < 0) Marshal.ThrowExceptionForHR(result);
                videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(media.formatPtr, typeof(VideoInfoHeader));
                DsUtils.FreeAMMediaType(media);

                // ビデオウィンドウを PictureBox に表示
                result = videoWindow.put_Owner(PB_IMAGE.Handle);
                if (result < 0) Marshal.ThrowExceptionForHR(result);
                result = videoWindow.put_WindowStyle(WS_CHILD | WS_CLIPCHILDREN);
                if (result < 0) Marshal.ThrowExceptionForHR(result);
                // The video fills PB_IMAGE, which the designer makes 800 x 600.
                result = videoWindow.SetWindowPosition(0, 0, PB_IMAGE.Width, PB_IMAGE.Height);
                if (result < 0) Marshal.ThrowExceptionForHR(result);
                result = mediaEvent.SetNotifyWindow(this.Handle, WM_GRAPHNOTIFY, IntPtr.Zero);
                if (result < 0) Marshal.ThrowExceptionForHR(result);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region 画面操作処理 ----
        /// <summary>
        /// Clearing activeFlag ends the worker loop only after its current sleep, so Join can wait
        /// up to the chosen interval (20 s at most) before settings are saved.
        /// </summary>
        private void B_END_Click(object sender, System.EventArgs e)
        {
            activeFlag = false;

            if (timerThread != null)
            {
                timerThread.Join();
                timerThread = null;
            }

            //  設定を保存
            Save_Settings();

            Close();
        }

        /// <summary>
        /// 出力先フォルダ選択イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void B_OUTPUT_FOLDER_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // Starting folder for the dialog when no output folder has been entered yet.
            dlg.SelectedPath = @"C:\Windows";
            if (TB_OUTPUT_FOLDER.Text!="")
            {
                dlg.SelectedPath = TB_OUTPUT_FOLDER.Text;
            }

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // TextBoxに、選択されたパスの表示
                TB_OUTPUT_FOLDER.Text = dlg.SelectedPath;
            }
            dlg.Dispose();
        }

        /// <summary>
        /// 出力先フォルダ表示イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void B_OPEN_FOLDER_Click(object sender, EventArgs e)
        {
            // Quotes in the path are removed and the whole path is wrapped in quotes, so a path
            // containing spaces reaches Explorer as one argument.
            System.Diagnostics.Process.Start(
                    "EXPLORER.EXE", "\"" + TB_OUTPUT_FOLDER.Text.Replace("\"", "") + "\"");
        }

        /// <summary>
        /// Runs the graph continuously as a live preview; GB_MAIN_CONTROL is disabled so timed
        /// capture cannot start alongside it.
        /// </summary>
        private void B_TEST_GRABBING_START_Click(object sender, EventArgs e)
        {
            B_TEST_GRABBING_START.Enabled = false;
            B_TEST_GRABBING_STOP.Enabled = true;

            GB_MAIN_CONTROL.Enabled = false;

            result = mediaControl.Run();
            if (result < 0) Marshal.ThrowExceptionForHR(result);
        }

        private void B_TEST_GRABBING_STOP_Click(object sender, EventArgs e)
        {
            result = mediaControl.Stop();
            if (result < 0) Marshal.ThrowExceptionForHR(result);
         
            B_TEST_GRABBING_START.Enabled = true;
            B_TEST_GRABBING_STOP.Enabled = false;

            GB_MAIN_CONTROL.Enabled = true;
        }

        /// <summary>
        /// activeFlag is set before CaptureStillImage, because the worker tests it on entry and
        /// would exit at once if it were false.
        /// </summary>
        private void B_EXEC_START_Click(object sender, EventArgs e)
        {
            B_EXEC_START.Enabled = false;
            B_EXEC_STOP.Enabled = true;

            GB_OPERATION_SETTING.Enabled = false;
            GB_IO_SETTING.Enabled = false;
            GB_STATUS.Enabled = true;

            activeFlag = true;
            CaptureStillImage();
        }

        /// <summary>
        /// Join waits for the worker to finish its current sleep, up to one interval.
        /// </summary>
        private void B_EXEC_STOP_Click(object sender, EventArgs e)
        {
            activeFlag = false;
            B_EXEC_START.Enabled = true;
            B_EXEC_STOP.Enabled = false;

            GB_OPERATION_SETTING.Enabled = true;
            GB_IO_SETTING.Enabled = true;
            GB_STATUS.Enabled = false;

            if (timerThread != null)
            {
                timerThread.Join();
                timerThread = null;
            }
        }
        #endregion

        #region 撮影処理 ----
        /// <summary>
        /// 画像キャプチャー 開始
        /// </summary>
        private void CaptureStillImage()
        {
            // スレッド停止
            if(timerThread!= null)
            {
                timerThread.Abort();
                timerThread = null;
            }

            // The interval is read in seconds: "5" gives 5000 ms. Text that does not parse keeps
            // the previous value, which starts at 1000.
            int interval;
            if (int.TryParse(CB_SAVE_INTERVAL.Text, out interval))
            {
                threadWait = interval * 1000;
            }

            OutPutFolder = TB_OUTPUT_FOLDER.Text;
            // Numbering restarts at 1 on every Start, so files from an earlier run with the same
            // number are replaced as the numbers recur.
            FileNum = 1;
            int loopMax;
            // An empty or non-numeric maximum keeps the previous value, which starts at 10000.
            if (int.TryParse(TB_LOOP_MAX.Text, out loopMax))
            {
                FileNum_Max = loopMax;
            }

            if (RB_FNLOOP_TYPE1.Checked == true)
            {
                SaveType = 0;//Eternal
            }
            else
            {
                SaveType = 1;//Loop > Max->1
            }
            
            // A new worker thread is started on every Start.
            timerThread = new Thread(CaptureStillWorker);
            timerThread.Start();
        }

        /// <summary>
        /// 定周期（スレッド）画像キャプチャー
        /// </summary>
        private void CaptureStillWorker()
        {
            try
            {
                // Each pass arms one grab and then sleeps; the flag is checked only between
                // passes, so with a 3 s interval a stop can take up to 3 s to take effect.
                while (activeFlag)
                {
                    StartGrabber();

                    // スレッド　待機
                    Thread.Sleep(threadWait);

                    // ガベージコレクションを行い
                    // ワーキングセットを小さくしてみるためのテスト
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// グラバー開始処理
        /// </summary>
        /// <returns></returns>
        public bool StartGrabber()
        {
            // No graph was built, so there is nothing to grab.
            if (sampleGrabber == null) return false;

	        // frameArray is null at first and again after each OnCaptureDone, so a fresh buffer is
	        // allocated every cycle. Its size is ImageSize plus 64000 bytes: 921600 gives 985600.
	        // A size outside 1000 to 16000000 skips the grab.
	        if(frameArray == null)
	        {
		        int mSize=videoInfoHeader.BmiHeader.ImageSize;
		        if(mSize < 1000 || mSize > 16000000) 
                    return false;

		        frameArray=new byte[mSize+64000]; //large buffer
	        }

            // 初期化（画像メモリ解放）
            // The old image is taken out of the PictureBox before it is disposed, on the window's
            // thread, so the control never paints a disposed image; BeginInvoke queues it ahead of
            // the OnCaptureDone that this grab posts, and cannot block on a stop button's Join.
            this.BeginInvoke((MethodInvoker)delegate
            {
                Image oldImage = PictureBoxImage;
                PictureBoxImage = null;

                if (oldImage != null) oldImage.Dispose();
            });
            
            // Cleared so that the first frame BufferCB receives is taken; BufferCB sets it again
            // and ignores every frame after that.
            capturedFlag = false;

            try
            {
                // グラバーコールバック設定
                result = sampleGrabber.SetCallback(this, 1);

                // メディアコントロールスタート
                mediaControl.Run();                
            }
            catch (Exception ex)
            {
                // The error clears activeFlag, so the worker loop ends after this pass.
                MessageBox.Show( ex.ToString());
                activeFlag = false;
            }

            // Returns true whenever the buffer is in place, whether or not the graph started.
            return true;
        }

        /// <summary>
        /// サンプルコールバック（未使用）
        /// </summary>
        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            return 0;
        }

        /// <summary>
        /// Called on a DirectShow streaming thread for each frame while the callback is armed. Only
        /// the first frame after StartGrabber is handled, and only while a buffer exists.
        /// </summary>
        int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLength)
        {
            if (capturedFlag == true || frameArray == null) 
                return 0;

            capturedFlag = true;

            // The copy is made only when the length lies between 1000 and the buffer size;
            // otherwise OnCaptureDone still runs and converts whatever the array holds.
            if (pBuffer != IntPtr.Zero && BufferLength > 1000 && BufferLength <= frameArray.Length)
                Marshal.Copy(pBuffer, frameArray, 0, BufferLength);

            try
            {
                // イベント発火：UI反映用
                this.BeginInvoke(new CaptureDone(OnCaptureDone));

            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return 0;
        }


        /// <summary>
        /// Runs on the window's thread. The order is: detach the callback, check the size, convert,
        /// show, save, report, advance the number, dispose the old image, stop the graph.
        /// </summary>
        void OnCaptureDone()
        {
            try
            {
                if (sampleGrabber == null) return;

                // Detaching the callback means no further BufferCB calls arrive until StartGrabber
                // arms it again.
                sampleGrabber.SetCallback(null, 0);

                int w = videoInfoHeader.BmiHeader.Width;
                int h = videoInfoHeader.BmiHeader.Height;
                // A width that is a multiple of 4 makes w * 3 a multiple of 4, so rows in the
                // buffer carry no padding: 640 passes, 642 does not. Both sides must lie between
                // 32 and 4096.
                if (((w & 0x03) != 0) || w < 32 || w > 4096 || h < 32 || h > 4096)
                    return;

                // At 640 pixels wide each row is 1920 bytes.
                int stride = w * 3;

                // The buffer holds a bottom-up DIB, so its last row is copied into the Bitmap's
                // first row; with h = 480 and w = 640 that row starts at 479 * 1920 = 919680 bytes.
                Bitmap b = new Bitmap(w, h, PixelFormat.Format24bppRgb);
                // Each destination row starts at bits.Stride, which for a width that is a multiple
                // of 4 equals w * 3.
                BitmapData bits = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(frameArray, (h - 1 - y) * stride, bits.Scan0 + y * bits.Stride, stride);
                }
                b.UnlockBits(bits);

                capturedBitmap = (Bitmap)b.Clone();

                // Dropping the buffer makes BufferCB ignore frames until the next StartGrabber
                // allocates a new one.
                frameArray = null;


                // Usually null here, because StartGrabber's queued delegate has already cleared
                // the picture box.
                Image oldImage = PictureBoxImage;
                PictureBoxImage = b;

                // ファイル設定
                FreeSpaceRatio = GetDriveCapacityRatio(OutPutFolder);
                string subfolder = Get_SubOutputFolder(FileNum);
                // An earlier file with the same number (Image_NNNN_*) is deleted, so in loop mode
                // a wrapped number replaces the older picture.
                string[] list = System.IO.Directory.GetFileSystemEntries(Path.Combine(OutPutFolder, subfolder), "Image_" + FileNum.ToString("0000") + "_*");

                if (list.Length > 0)
                {
                    // Only the first matching file is deleted.
                    System.IO.File.Delete(list[0]);
                }

                DateTime imagetime = System.DateTime.Now;
                // FileNum 12 saved at 14:05:09 gives Image_0012_140509; numbers from 10000 up
                // print with five digits.
                string tempName = "Image_" + FileNum.ToString("0000") + "_" + imagetime.ToString("HHmmss");

                // JPEG quality on the encoder's 0 to 100 scale.
                long quality = 85L;

                EncoderParameters eps = new EncoderParameters(1);
                EncoderParameter ep = new EncoderParameter(Encoder.Quality, quality);
                eps.Param[0] = ep;

                ImageCodecInfo ici = null;
                ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
                // The JPEG encoder is chosen by comparing each installed encoder's FormatID with
                // the JPEG format id.
                for (int i = 0; i < imageEncoders.Length; i++)
                {
                    ImageCodecInfo ice = imageEncoders[i];
                    if (ice.FormatID == ImageFormat.Jpeg.Guid)
                    {
                        ici = ice;
                        break;
                    }
                }

                // Saves the Bitmap just shown to OutPutFolder\subfolder\name.jpg.
                PictureBoxImage.Save(Path.Combine(OutPutFolder, subfolder, tempName + ".jpg"), ici, eps);

                // 情報表示イベント
                this.Invoke(new DelegateUpdateStatus(OnUpdateStatus));

                //ファイル番号　更新
                FileNum++;
                
                // In loop mode with a maximum of 100, saving file 100 raises FileNum to 101, which
                // wraps back to 1; in unlimited mode it keeps counting.
                if (SaveType == 1)
                {
                    if(FileNum > FileNum_Max)
                    {
                        FileNum = 1;
                    }
                }

                if (oldImage != null) oldImage.Dispose();
                updatedFlag = true;
                // Stopping the graph ends this grab; the worker's next pass runs it again.
                mediaControl.Stop();
            }
            catch (Exception ex)
            {
                // Any failure while converting or saving ends up here, and this method makes no
                // retry.
                MessageBox.Show("フレームのキャプチャ（Grab）に失敗しました．"+ ex.ToString());
                return;
            }
        }

        /// <summary>
        /// 連番ファイル→サブフォルダ名取得
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string Get_SubOutputFolder(int index)
        {
            // Groups files 1000 to a folder, with ranges open at the bottom and closed at the top.
            // Index 1 gives 0.001, floor 0 and ceiling 1000, so "00000-01000". Index 1000 gives s
            // = e = 1000, and s drops to 0, so the folder is the same. Index 1001 gives
            // "01000-02000".
            double d = index / 1000d;
            int s = (int)(Math.Floor(d) * 1000);
            int e = (int)(Math.Ceiling(d) * 1000);
            if (s == e)
            {
                s = s - 1000;
            }
            string subfolder = s.ToString("00000") + "-" + e.ToString("00000");

            string path = Path.Combine(OutPutFolder, subfolder);

            // The folder is created on disk as a side effect, so the caller can save into it
            // directly.
            if (System.IO.Directory.Exists(path) == false)
            {
                System.IO.Directory.CreateDirectory(path);
            }
            return subfolder;
        }

        /// <summary>
        /// ドライブ空き容量 取得
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public static double GetDriveCapacityRatio(string folderPath)
        {
            // Root of the output folder's drive; an empty or relative folder gives no usable root,
            // and creating the DriveInfo then throws.
            System.IO.DriveInfo di =
                new System.IO.DriveInfo(System.IO.Path.GetPathRoot(folderPath));
            //ドライブの総容量（単位：バイト）
            long totalSize = di.TotalSize;
            //ドライブの空き容量（単位：バイト）
            long freeSpace = di.AvailableFreeSpace;
            // 50 GB free out of 200 GB gives 25.0.
            return (double)freeSpace / totalSize * 100;
        }

        // 画面表示更新処理
        private void OnUpdateStatus()
        {
            // The number is padded to five digits (12 gives "00012") and the ratio is shown to one
            // decimal place.
            L_FILEINDEX.Text = FileNum.ToString("00000");

            L_FREESPACE.Text = FreeSpaceRatio.ToString("0.0") + " %";
        }

        /// <summary>
        /// Delegate types used to post OnCaptureDone and to invoke OnUpdateStatus on the window's
        /// thread.
        /// </summary>
        private delegate void CaptureDone();
        public delegate void DelegateUpdateStatus();

        #endregion
        #region デザイナによって生成されたコード 

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container when disposing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It sets the initial state the settings file may override: 640 x 480,
        /// unlimited numbering, camera list and status group disabled, and the test-stop and
        /// exec-stop buttons disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.PB_IMAGE = new System.Windows.Forms.PictureBox();
            this.B_END = new System.Windows.Forms.Button();
            this.GB_IO_SETTING = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.TB_RESO_Y = new System.Windows.Forms.TextBox();
            this.TB_RESO_X = new System.Windows.Forms.TextBox();
            this.CB_CAMERA_LIST = new System.Windows.Forms.ComboBox();
            this.B_OPEN_FOLDER = new System.Windows.Forms.Button();
            this.B_TEST_GRABBING_START = new System.Windows.Forms.Button();
            this.B_TEST_GRABBING_STOP = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.B_OUTPUT_FOLDER = new System.Windows.Forms.Button();
            this.TB_OUTPUT_FOLDER = new System.Windows.Forms.TextBox();
            this.GB_MAIN_CONTROL = new System.Windows.Forms.GroupBox();
            this.B_EXEC_STOP = new System.Windows.Forms.Button();
            this.B_EXEC_START = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.CB_SAVE_INTERVAL = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.RB_FNLOOP_TYPE1 = new System.Windows.Forms.RadioButton();
            this.RB_FNLOOP_TYPE2 = new System.Windows.Forms.RadioButton();
            this.GB_OPERATION_SETTING = new System.Windows.Forms.GroupBox();
            this.TB_LOOP_MAX = new System.Windows.Forms.TextBox();
            this.GB_STATUS = new System.Windows.Forms.GroupBox();
            this.L_FREESPACE = new System.Windows.Forms.Label();
            this.L_FILEINDEX = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.PB_IMAGE)).BeginInit();
            this.GB_IO_SETTING.SuspendLayout();
            this.GB_MAIN_CONTROL.SuspendLayout();
            this.GB_OPERATION_SETTING.SuspendLayout();
            this.GB_STATUS.SuspendLayout();
            this.SuspendLayout();
            // 
            // PB_IMAGE
            // 
            this.PB_IMAGE.BackColor = System.Drawing.Color.DarkGray;
            this.PB_IMAGE.Location = new System.Drawing.Point(3, 2);
            this.PB_IMAGE.Name = "PB_IMAGE";
            this.PB_IMAGE.Size = new System.Drawing.Size(800, 600);
            this.PB_IMAGE.TabIndex = 0;
            this.PB_IMAGE.TabStop = false;
            // 
            // B_END
            // 
            this.B_END.Location = new System.Drawing.Point(841, 564);
            this.B_END.Name = "B_END";
            this.B_END.Size = new System.Drawing.Size(111, 38);
            this.B_END.TabIndex = 2;
            this.B_END.Text = "End\r\n終了";
            this.B_END.UseVisualStyleBackColor = true;
            this.B_END.Click += new System.EventHandler(this.B_END_Click);
            // 
            // GB_IO_SETTING
            // 
            this.GB_IO_SETTING.Controls.Add(this.label9);
            this.GB_IO_SETTING.Controls.Add(this.TB_RESO_Y);
            this.GB_IO_SETTING.Controls.Add(this.TB_RESO_X);
            this.GB_IO_SETTING.Controls.Add(this.CB_CAMERA_LIST);
            this.GB_IO_SETTING.Controls.Add(this.B_OPEN_FOLDER);
            this.GB_IO_SETTING.Controls.Add(this.B_TEST_GRABBING_START);
            this.GB_IO_SETTING.Controls.Add(this.B_TEST_GRABBING_STOP);
            this.GB_IO_SETTING.Controls.Add(this.label8);
            this.GB_IO_SETTING.Controls.Add(this.label7);
            this.GB_IO_SETTING.Controls.Add(this.label4);
            this.GB_IO_SETTING.Controls.Add(this.B_OUTPUT_FOLDER);
            this.GB_IO_SETTING.Controls.Add(this.TB_OUTPUT_FOLDER);
            this.GB_IO_SETTING.Location = new System.Drawing.Point(3, 608);
            this.GB_IO_SETTING.Name = "GB_IO_SETTING";
            this.GB_IO_SETTING.Size = new System.Drawing.Size(967, 101);
            this.GB_IO_SETTING.TabIndex = 3;
            this.GB_IO_SETTING.TabStop = false;
            this.GB_IO_SETTING.Text = "Input/Output Setting 入出力設定";
            // 
            // TB_RESO_Y
            // 
            this.TB_RESO_Y.Location = new System.Drawing.Point(713, 74);
            this.TB_RESO_Y.Name = "TB_RESO_Y";
            this.TB_RESO_Y.Size = new System.Drawing.Size(46, 19);
            this.TB_RESO_Y.TabIndex = 5;
            this.TB_RESO_Y.Text = "480";
            this.TB_RESO_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TB_RESO_X
            // 
            this.TB_RESO_X.Location = new System.Drawing.Point(645, 74);
            this.TB_RESO_X.Name = "TB_RESO_X";
            this.TB_RESO_X.Size = new System.Drawing.Size(46, 19);
            this.TB_RESO_X.TabIndex = 5;
            this.TB_RESO_X.Text = "640";
            this.TB_RESO_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // CB_CAMERA_LIST
            // 
            this.CB_CAMERA_LIST.Enabled = false;
            this.CB_CAMERA_LIST.FormattingEnabled = true;
            this.CB_CAMERA_LIST.Location = new System.Drawing.Point(645, 14);
            this.CB_CAMERA_LIST.Name = "CB_CAMERA_LIST";
            this.CB_CAMERA_LIST.Size = new System.Drawing.Size(308, 20);
            this.CB_CAMERA_LIST.TabIndex = 4;
            // 
            // B_OPEN_FOLDER
            // 
            this.B_OPEN_FOLDER.Location = new System.Drawing.Point(279, 67);
            this.B_OPEN_FOLDER.Name = "B_OPEN_FOLDER";
            this.B_OPEN_FOLDER.Size = new System.Drawing.Size(164, 26);
            this.B_OPEN_FOLDER.TabIndex = 0;
            this.B_OPEN_FOLDER.Text = "Open Folder フォルダ開く";
            this.B_OPEN_FOLDER.UseVisualStyleBackColor = true;
            this.B_OPEN_FOLDER.Click += new System.EventHandler(this.B_OPEN_FOLDER_Click);
            // 
            // B_TEST_GRABBING_START
            // 
            this.B_TEST_GRABBING_START.Location = new System.Drawing.Point(645, 36);
            this.B_TEST_GRABBING_START.Name = "B_TEST_GRABBING_START";
            this.B_TEST_GRABBING_START.Size = new System.Drawing.Size(168, 26);
            this.B_TEST_GRABBING_START.TabIndex = 0;
            this.B_TEST_GRABBING_START.Text = "Test Grabbing テスト取込み";
            this.B_TEST_GRABBING_START.UseVisualStyleBackColor = true;
            this.B_TEST_GRABBING_START.Click += new System.EventHandler(this.B_TEST_GRABBING_START_Click);
            // 
            // B_TEST_GRABBING_STOP
            // 
            this.B_TEST_GRABBING_STOP.Enabled = false;
            this.B_TEST_GRABBING_STOP.Location = new System.Drawing.Point(819, 36);
            this.B_TEST_GRABBING_STOP.Name = "B_TEST_GRABBING_STOP";
            this.B_TEST_GRABBING_STOP.Size = new System.Drawing.Size(93, 26);
            this.B_TEST_GRABBING_STOP.TabIndex = 0;
            this.B_TEST_GRABBING_STOP.Text = "Stop ストップ";
            this.B_TEST_GRABBING_STOP.UseVisualStyleBackColor = true;
            this.B_TEST_GRABBING_STOP.Click += new System.EventHandler(this.B_TEST_GRABBING_STOP_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(697, 77);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(11, 12);
            this.label8.TabIndex = 4;
            this.label8.Text = "x";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(559, 69);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 24);
            this.label7.TabIndex = 4;
            this.label7.Text = "Resolution\r\n解像度";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(559, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 24);
            this.label4.TabIndex = 4;
            this.label4.Text = "Camera Select\r\nカメラ選択";
            // 
            // B_OUTPUT_FOLDER
            // 
            this.B_OUTPUT_FOLDER.Location = new System.Drawing.Point(9, 15);
            this.B_OUTPUT_FOLDER.Name = "B_OUTPUT_FOLDER";
            this.B_OUTPUT_FOLDER.Size = new System.Drawing.Size(98, 46);
            this.B_OUTPUT_FOLDER.TabIndex = 2;
            this.B_OUTPUT_FOLDER.Text = "Output Folder\r\n出力先";
            this.B_OUTPUT_FOLDER.UseVisualStyleBackColor = true;
            this.B_OUTPUT_FOLDER.Click += new System.EventHandler(this.B_OUTPUT_FOLDER_Click);
            // 
            // TB_OUTPUT_FOLDER
            // 
            this.TB_OUTPUT_FOLDER.Location = new System.Drawing.Point(113, 18);
            this.TB_OUTPUT_FOLDER.Multiline = true;
            this.TB_OUTPUT_FOLDER.Name = "TB_OUTPUT_FOLDER";
            this.TB_OUTPUT_FOLDER.Size = new System.Drawing.Size(330, 43);
            this.TB_OUTPUT_FOLDER.TabIndex = 0;
            // 
            // GB_MAIN_CONTROL
            // 
            this.GB_MAIN_CONTROL.Controls.Add(this.B_EXEC_STOP);
            this.GB_MAIN_CONTROL.Controls.Add(this.B_EXEC_START);
            this.GB_MAIN_CONTROL.Location = new System.Drawing.Point(817, 2);
            this.GB_MAIN_CONTROL.Name = "GB_MAIN_CONTROL";
            this.GB_MAIN_CONTROL.Size = new System.Drawing.Size(153, 190);
            this.GB_MAIN_CONTROL.TabIndex = 4;
            this.GB_MAIN_CONTROL.TabStop = false;
            this.GB_MAIN_CONTROL.Text = "Main Control メイン操作";
            // 
            // B_EXEC_STOP
            // 
            this.B_EXEC_STOP.Enabled = false;
            this.B_EXEC_STOP.Location = new System.Drawing.Point(25, 106);
            this.B_EXEC_STOP.Name = "B_EXEC_STOP";
            this.B_EXEC_STOP.Size = new System.Drawing.Size(112, 66);
            this.B_EXEC_STOP.TabIndex = 0;
            this.B_EXEC_STOP.Text = "Stop\r\nストップ";
            this.B_EXEC_STOP.UseVisualStyleBackColor = true;
            this.B_EXEC_STOP.Click += new System.EventHandler(this.B_EXEC_STOP_Click);
            // 
            // B_EXEC_START
            // 
            this.B_EXEC_START.Location = new System.Drawing.Point(24, 28);
            this.B_EXEC_START.Name = "B_EXEC_START";
            this.B_EXEC_START.Size = new System.Drawing.Size(112, 66);
            this.B_EXEC_START.TabIndex = 0;
            this.B_EXEC_START.Text = "Start\r\nスタート";
            this.B_EXEC_START.UseVisualStyleBackColor = true;
            this.B_EXEC_START.Click += new System.EventHandler(this.B_EXEC_START_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 24);
            this.label1.TabIndex = 4;
            this.label1.Text = "Save Interval\r\n保存間隔";
            // 
            // CB_SAVE_INTERVAL
            // 
            this.CB_SAVE_INTERVAL.FormattingEnabled = true;
            this.CB_SAVE_INTERVAL.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20"});
            this.CB_SAVE_INTERVAL.Location = new System.Drawing.Point(24, 69);
            this.CB_SAVE_INTERVAL.Name = "CB_SAVE_INTERVAL";
            this.CB_SAVE_INTERVAL.Size = new System.Drawing.Size(70, 20);
            this.CB_SAVE_INTERVAL.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(100, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 24);
            this.label2.TabIndex = 4;
            this.label2.Text = "sec\r\n秒";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 115);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 24);
            this.label3.TabIndex = 4;
            this.label3.Text = "File Number Loop\r\nファイル番号ループ";
            // 
            // RB_FNLOOP_TYPE1
            // 
            this.RB_FNLOOP_TYPE1.AutoSize = true;
            this.RB_FNLOOP_TYPE1.Checked = true;
            this.RB_FNLOOP_TYPE1.Location = new System.Drawing.Point(18, 142);
            this.RB_FNLOOP_TYPE1.Name = "RB_FNLOOP_TYPE1";
            this.RB_FNLOOP_TYPE1.Size = new System.Drawing.Size(71, 28);
            this.RB_FNLOOP_TYPE1.TabIndex = 6;
            this.RB_FNLOOP_TYPE1.TabStop = true;
            this.RB_FNLOOP_TYPE1.Text = "Etarnnaly\r\n(無制限)";
            this.RB_FNLOOP_TYPE1.UseVisualStyleBackColor = true;
            // 
            // RB_FNLOOP_TYPE2
            // 
            this.RB_FNLOOP_TYPE2.AutoSize = true;
            this.RB_FNLOOP_TYPE2.Location = new System.Drawing.Point(18, 176);
            this.RB_FNLOOP_TYPE2.Name = "RB_FNLOOP_TYPE2";
            this.RB_FNLOOP_TYPE2.Size = new System.Drawing.Size(118, 28);
            this.RB_FNLOOP_TYPE2.TabIndex = 6;
            this.RB_FNLOOP_TYPE2.TabStop = true;
            this.RB_FNLOOP_TYPE2.Text = "Loop at Max XXXX\r\n(指定番号でループ)";
            this.RB_FNLOOP_TYPE2.UseVisualStyleBackColor = true;
            // 
            // GB_OPERATION_SETTING
            // 
            this.GB_OPERATION_SETTING.Controls.Add(this.TB_LOOP_MAX);
            this.GB_OPERATION_SETTING.Controls.Add(this.RB_FNLOOP_TYPE2);
            this.GB_OPERATION_SETTING.Controls.Add(this.label1);
            this.GB_OPERATION_SETTING.Controls.Add(this.RB_FNLOOP_TYPE1);
            this.GB_OPERATION_SETTING.Controls.Add(this.CB_SAVE_INTERVAL);
            this.GB_OPERATION_SETTING.Controls.Add(this.label3);
            this.GB_OPERATION_SETTING.Controls.Add(this.label2);
            this.GB_OPERATION_SETTING.Location = new System.Drawing.Point(817, 295);
            this.GB_OPERATION_SETTING.Name = "GB_OPERATION_SETTING";
            this.GB_OPERATION_SETTING.Size = new System.Drawing.Size(153, 263);
            this.GB_OPERATION_SETTING.TabIndex = 4;
            this.GB_OPERATION_SETTING.TabStop = false;
            this.GB_OPERATION_SETTING.Text = "Operation Setting 動作設定";
            // 
            // TB_LOOP_MAX
            // 
            this.TB_LOOP_MAX.Location = new System.Drawing.Point(25, 210);
            this.TB_LOOP_MAX.Name = "TB_LOOP_MAX";
            this.TB_LOOP_MAX.Size = new System.Drawing.Size(87, 19);
            this.TB_LOOP_MAX.TabIndex = 7;
            this.TB_LOOP_MAX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // GB_STATUS
            // 
            this.GB_STATUS.Controls.Add(this.L_FREESPACE);
            this.GB_STATUS.Controls.Add(this.L_FILEINDEX);
            this.GB_STATUS.Controls.Add(this.label6);
            this.GB_STATUS.Controls.Add(this.label5);
            this.GB_STATUS.Enabled = false;
            this.GB_STATUS.Location = new System.Drawing.Point(817, 198);
            this.GB_STATUS.Name = "GB_STATUS";
            this.GB_STATUS.Size = new System.Drawing.Size(153, 91);
            this.GB_STATUS.TabIndex = 5;
            this.GB_STATUS.TabStop = false;
            this.GB_STATUS.Text = "Status ステータス";
            // 
            // L_FREESPACE
            // 
            this.L_FREESPACE.AutoSize = true;
            this.L_FREESPACE.Location = new System.Drawing.Point(83, 69);
            this.L_FREESPACE.Name = "L_FREESPACE";
            this.L_FREESPACE.Size = new System.Drawing.Size(29, 12);
            this.L_FREESPACE.TabIndex = 1;
            this.L_FREESPACE.Text = "100%";
            // 
            // L_FILEINDEX
            // 
            this.L_FILEINDEX.AutoSize = true;
            this.L_FILEINDEX.Location = new System.Drawing.Point(84, 32);
            this.L_FILEINDEX.Name = "L_FILEINDEX";
            this.L_FILEINDEX.Size = new System.Drawing.Size(35, 12);
            this.L_FILEINDEX.TabIndex = 1;
            this.L_FILEINDEX.Text = "00000";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 51);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(118, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "Free Space 空き容量：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(135, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "File Number ファイル番号：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label9.Location = new System.Drawing.Point(776, 73);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(137, 22);
            this.label9.TabIndex = 6;
            this.label9.Text = "Restart after setting change\r\n変更後再起動";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(983, 714);
            this.Controls.Add(this.GB_STATUS);
            this.Controls.Add(this.B_END);
            this.Controls.Add(this.GB_OPERATION_SETTING);
            this.Controls.Add(this.GB_MAIN_CONTROL);
            this.Controls.Add(this.GB_IO_SETTING);
            this.Controls.Add(this.PB_IMAGE);
            this.Name = "MainForm";
            this.Text = "MelleNor";
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PB_IMAGE)).EndInit();
            this.GB_IO_SETTING.ResumeLayout(false);
            this.GB_IO_SETTING.PerformLayout();
            this.GB_MAIN_CONTROL.ResumeLayout(false);
            this.GB_OPERATION_SETTING.ResumeLayout(false);
            this.GB_OPERATION_SETTING.PerformLayout();
            this.GB_STATUS.ResumeLayout(false);
            this.GB_STATUS.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
