// Stand-in for DirectShow itself: the filter graph, capture graph builder, sample grabber and video
// renderer, and one synthetic camera, doing the work of a one-camera graph in plain C#.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace DShowNET
{
    public class DsBugWO
    {
        public static object CreateDsInstance(ref Guid clsid, ref Guid riid)
        {
            if (clsid == Clsid.FilterGraph) return new FilterGraph();
            if (clsid == Clsid.CaptureGraphBuilder2) return new CaptureGraphBuilder();
            if (clsid == Clsid.SampleGrabber) return new SampleGrabber();
            return null;
        }
    }

    public class DsUtils
    {
        public static void FreeAMMediaType(AMMediaType mt)
        {
            if (mt.formatPtr != IntPtr.Zero) Marshal.FreeCoTaskMem(mt.formatPtr);
            mt.formatPtr = IntPtr.Zero;
            mt.formatSize = 0;
        }
    }

    static class HResult
    {
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
        public const int VFW_E_NOT_CONNECTED = unchecked((int)0x80040209);
        public const int VFW_E_CANNOT_CONNECT = unchecked((int)0x80040217);
    }

    /// <summary>
    /// The one camera: RGB24, 640 x 480 until SetFormat; its frames are bottom-up DIBs.
    /// </summary>
    class SyntheticCamera : IBaseFilter, IAMStreamConfig
    {
        public int Width = 640;
        public int Height = 480;
        private int frameCount;

        public int GetFormat(out AMMediaType pmt)
        {
            pmt = new AMMediaType();
            FillMediaType(pmt);
            return 0;
        }

        public int SetFormat(AMMediaType pmt)
        {
            VideoInfoHeader v = (VideoInfoHeader)Marshal.PtrToStructure(pmt.formatPtr, typeof(VideoInfoHeader));
            if (pmt.subType != MediaSubType.RGB24 || v.BmiHeader.Width <= 0 || v.BmiHeader.Height <= 0)
                return HResult.E_INVALIDARG;
            Width = v.BmiHeader.Width;
            Height = v.BmiHeader.Height;
            return 0;
        }

        public void FillMediaType(AMMediaType mt)
        {
            VideoInfoHeader v = new VideoInfoHeader();
            v.BmiHeader.Width = Width;
            v.BmiHeader.Height = Height;
            v.BmiHeader.BitCount = 24;
            v.BmiHeader.ImageSize = Width * Height * 3;
            mt.majorType = MediaType.Video;
            mt.subType = MediaSubType.RGB24;
            mt.formatType = FormatType.VideoInfo;
            mt.formatSize = Marshal.SizeOf(v);
            mt.formatPtr = Marshal.AllocCoTaskMem(mt.formatSize);
            Marshal.StructureToPtr(v, mt.formatPtr, false);
        }

        /// <summary>
        /// The next frame (BGR, last image row first): sky blue upper half, green lower half, and in
        /// the lower half a white bar that moves 8 pixels to the right each frame.
        /// </summary>
        public byte[] MakeFrame()
        {
            int stride = Width * 3;
            byte[] frame = new byte[stride * Height];
            int barX = frameCount++ * 8 % Width;
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    int i = y * stride + x * 3;
                    if (y >= Height / 2)
                    {
                        frame[i] = 230; frame[i + 1] = 160; frame[i + 2] = 80;
                    }
                    else if (x >= barX && x < barX + Width / 16)
                    {
                        frame[i] = 255; frame[i + 1] = 255; frame[i + 2] = 255;
                    }
                    else
                    {
                        frame[i] = 60; frame[i + 1] = 140; frame[i + 2] = 60;
                    }
                }
            }
            return frame;
        }
    }

    class SampleGrabber : ISampleGrabber, IBaseFilter
    {
        internal Guid subType;
        internal SyntheticCamera source;
        private ISampleGrabberCB callback;
        private int whichMethod;

        public int SetMediaType(AMMediaType pmt)
        {
            subType = pmt.subType;
            return 0;
        }

        public int GetConnectedMediaType(AMMediaType pmt)
        {
            if (source == null) return HResult.VFW_E_NOT_CONNECTED;
            source.FillMediaType(pmt);
            return 0;
        }

        public int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback)
        {
            callback = pCallback;
            whichMethod = WhichMethodToCallback;
            return 0;
        }

        internal void Deliver(double time, byte[] frame)
        {
            ISampleGrabberCB cb = callback;
            // Only callback mode 1 (BufferCB) is served; DirectShow calls SampleCB for mode 0,
            // which this stub never does.
            if (cb == null || whichMethod != 1) return;
            GCHandle pin = GCHandle.Alloc(frame, GCHandleType.Pinned);
            try
            {
                cb.BufferCB(time, pin.AddrOfPinnedObject(), frame.Length);
            }
            finally
            {
                pin.Free();
            }
        }
    }

    class CaptureGraphBuilder : ICaptureGraphBuilder2
    {
        private FilterGraph graph;

        public int SetFiltergraph(IGraphBuilder pfg)
        {
            graph = (FilterGraph)pfg;
            return 0;
        }

        // The camera's one pin is the camera itself here.
        public int FindInterface(ref Guid pCategory, ref Guid pType, IBaseFilter pbf, ref Guid riid, out object ppint)
        {
            // The category, type and interface ID are ignored and the filter itself is returned;
            // DirectShow searches the filter's pins for the requested interface.
            ppint = pbf as IAMStreamConfig;
            return ppint != null ? 0 : HResult.E_NOINTERFACE;
        }

        // Connects camera -> grabber -> the graph's video renderer.
        public int RenderStream(ref Guid pCategory, ref Guid pType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            // Both pin categories and the renderer argument are ignored, and no renderer filter is
            // added; DirectShow connects the stream through to the given or a default renderer.
            SyntheticCamera camera = pSource as SyntheticCamera;
            SampleGrabber grabber = pfCompressor as SampleGrabber;
            if (graph == null || camera == null || grabber == null || grabber.subType != MediaSubType.RGB24
                || !graph.filters.Contains(camera) || !graph.filters.Contains(grabber))
                return HResult.VFW_E_CANNOT_CONNECT;
            grabber.source = camera;
            graph.grabber = grabber;
            return 0;
        }
    }

    /// <summary>
    /// The graph with its video renderer: Run streams frames from a background thread to the
    /// grabber and paints them into the owner window.
    /// </summary>
    class FilterGraph : IGraphBuilder, IMediaControl, IVideoWindow, IMediaEventEx
    {
        internal ArrayList filters = new ArrayList();
        internal SampleGrabber grabber;
        private IntPtr owner;
        private Rectangle position;
        private Thread thread;
        private volatile bool running;

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            filters.Add(pFilter);
            return 0;
        }

        public int Run()
        {
            lock (filters)
            {
                if (grabber == null) return HResult.VFW_E_NOT_CONNECTED;
                if (thread != null) return 0;
                running = true;
                thread = new Thread(Stream);
                thread.IsBackground = true;
                thread.Start();
            }
            return 0;
        }

        public int Stop()
        {
            lock (filters)
            {
                if (thread == null) return 0;
                running = false;
                thread.Join();
                thread = null;
            }
            return 0;
        }

        private void Stream()
        {
            DateTime start = DateTime.Now;
            while (running)
            {
                SyntheticCamera camera = grabber.source;
                byte[] frame = camera.MakeFrame();
                grabber.Deliver((DateTime.Now - start).TotalSeconds, frame);
                Paint(frame, camera.Width, camera.Height);
                // Frames come at a fixed pace of about ten a second, not at a rate taken from the
                // media type.
                Thread.Sleep(100);
            }
        }

        private void Paint(byte[] frame, int w, int h)
        {
            // Frames are drawn straight onto the owner control; DirectShow's video renderer shows
            // them in its own child window.
            Control window = Control.FromHandle(owner);
            if (window == null) return;
            Bitmap picture = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            BitmapData data = picture.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, picture.PixelFormat);
            for (int y = 0; y < h; y++)
                Marshal.Copy(frame, (h - 1 - y) * w * 3, data.Scan0 + y * data.Stride, w * 3);
            picture.UnlockBits(data);
            try
            {
                window.BeginInvoke((MethodInvoker)delegate
                {
                    if (!window.IsDisposed)
                        using (Graphics g = window.CreateGraphics()) g.DrawImage(picture, position);
                    picture.Dispose();
                });
            }
            catch (InvalidOperationException)
            {
                // The owner window is gone.
                picture.Dispose();
            }
        }

        public int put_Owner(IntPtr owner)
        {
            this.owner = owner;
            return 0;
        }

        // The renderer's window is always a child painted into its owner.
        public int put_WindowStyle(int windowStyle)
        {
            // The style is ignored here; DirectShow applies it to the renderer's window.
            return 0;
        }

        public int SetWindowPosition(int left, int top, int width, int height)
        {
            position = new Rectangle(left, top, width, height);
            return 0;
        }

        // The synthetic camera's stream raises no graph events to notify.
        public int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData)
        {
            // Nothing is registered, so no event message is ever posted to hwnd, unlike
            // DirectShow.
            return 0;
        }
    }
}

namespace DShowNET.Device
{
    public class DsDev
    {
        public static bool GetDevicesOfCat(Guid cat, out ArrayList devs)
        {
            devs = new ArrayList();
            if (cat == FilterCategory.VideoInputDevice)
                devs.Add(new DsDevice());
            return devs.Count > 0;
        }
    }

    public class DsDevice
    {
        public string Name = "Synthetic Camera (stand-in)";
        public DsMoniker Mon = new DsMoniker();
    }

    public class DsMoniker
    {
        public void BindToObject(object pbc, object pmkToLeft, ref Guid riidResult, out object ppvResult)
        {
            ppvResult = new SyntheticCamera();
        }
    }
}
