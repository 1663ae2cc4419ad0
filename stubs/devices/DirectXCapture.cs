// Stand-in for the camera: the DirectShow capture and playback wrappers DSCapture and DSPlay
// (the DirectX.Capture library) and DShowNET's DsEvCode and media event interface, with only
// the members CaptureForm calls.
//
// A camera is always there. StartGrabber "grabs" a blank (white) frame of the video panel's
// size into the form's PictureBoxImage and sets isUpdated, as the real grabber's callback does.
// teisi (pause), saikai (resume) and CloseInterfaces have nothing to release.
//
// CaptureForm names DSCapture and DSPlay without a using directive, so they live in the
// program's namespace; F_meibo and TimeCardService import DirectX.Capture, declared below.

using System.Drawing;
using System.Windows.Forms;

namespace DirectX.Capture
{
}

namespace DShowNET
{
    /// <summary>DirectShow event codes (EC_COMPLETE, EC_USERABORT).</summary>
    public enum DsEvCode
    {
        Complete = 0x01,
        UserAbort = 0x02
    }

    /// <summary>IMediaEventEx: the graph's event queue.</summary>
    public interface IMediaEventEx
    {
        int GetEvent(out DsEvCode lEventCode, out int lParam1, out int lParam2, int msTimeout);
        int FreeEventParams(DsEvCode lEvCode, int lParam1, int lParam2);
    }
}

namespace timecard
{
    public class DSCapture
    {
        /// <summary>Preview drawn into a Windows Forms control.</summary>
        public const int windowsform = 0;

        readonly CaptureForm form;
        readonly Control videoPanel;

        public bool isActive = true;
        public volatile bool isUpdated;

        public DSCapture(CaptureForm form, Control videoPanel, int mode)
        {
            this.form = form;
            this.videoPanel = videoPanel;
        }

        /// <summary>Grabs the next frame: a blank picture of the panel's size.</summary>
        public void StartGrabber()
        {
            int w = videoPanel.Width > 0 ? videoPanel.Width : 320;
            int h = videoPanel.Height > 0 ? videoPanel.Height : 240;
            Bitmap frame = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.Clear(Color.White);
            }
            form.PictureBoxImage = frame;
            isUpdated = true;
        }

        public void teisi() { }
        public void saikai() { }
        public void CloseInterfaces() { }
    }

    public class DSPlay
    {
        public DShowNET.IMediaEventEx mediaEvent;

        public void CloseInterfaces() { }
    }
}
