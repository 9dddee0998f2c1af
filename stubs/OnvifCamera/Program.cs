// Starts the stand-in camera by hand: mono OnvifCamera.exe VIDEO.h264 [USER PASSWORD [WIDTH HEIGHT FPS]]; it runs until Enter.
using System;

namespace OnvifCamera
{
    /// <summary>
    /// Given only USER, or fewer than three size values, the defaults admin/admin and 320x240 at 25
    /// fps are used.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: OnvifCamera.exe VIDEO.h264 [USER PASSWORD [WIDTH HEIGHT FPS]]");
                return;
            }
            string user = args.Length > 2 ? args[1] : "admin";
            string password = args.Length > 2 ? args[2] : "admin";
            int width = args.Length > 5 ? int.Parse(args[3]) : 320;
            int height = args.Length > 5 ? int.Parse(args[4]) : 240;
            int fps = args.Length > 5 ? int.Parse(args[5]) : 25;
            using (var camera = new StandInCamera(args[0], user, password, width, height, fps))
            {
                Console.WriteLine("ONVIF device service: " + camera.DeviceUri);
                Console.WriteLine("RTSP stream: " + camera.Rtsp.Uri);
                Console.WriteLine("user " + user + ", password " + password + "; Enter stops");
                Console.ReadLine();
            }
        }
    }
}
