/*
 * Backs IAuthenticator on Android with two paths: the AndroidX biometric prompt and a single still
 * frame from a camera. AuthenticateAsync stores a fresh TaskCompletionSource in the shared tcs
 * field, shows the prompt and waits until AuthenticationCallback or a 10-second timeout settles
 * it. Each completion uses TrySetResult, so the first one wins. The camera path chains awaitable
 * wrappers in a fixed order: open the device, configure a session whose only surface is an
 * ImageReader, issue one still capture, then wait for ImageAvailableListener to decode the JPEG.
 * The resulting Bitmap is passed to DetectFaceAsync.
 */
using AndroidX.Biometric;
using AndroidX.Fragment.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Runtime;
using IAuthenticator = Ponto_Digital_GPS.IAuthenticator;
using Java.Lang;
using Exception = System.Exception;
using Java.Util.Concurrent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Android.Hardware.Camera2;
using Android.Media;
using Android.App;
using Android.Views;

namespace Ponto_Digital_GPS.Droid
{
    public class AuthenticatorAndroid : IAuthenticator
    {
        /// <summary>
        /// Each authenticate call overwrites this field, and AuthenticationCallback reads it when a
        /// callback fires, not when the prompt was created, so it completes whichever source the
        /// latest call stored.
        /// </summary>
        private System.Threading.Tasks.TaskCompletionSource<bool> tcs;
        private const int TimeoutMilliseconds = 10000;

        public async System.Threading.Tasks.Task<bool> AuthenticateAsync(string reason)
        {
            tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();

            var cancellationTokenSource = new System.Threading.CancellationTokenSource(TimeoutMilliseconds);
            var executor = new MainThreadExecutor();
            var activity = Xamarin.Essentials.Platform.CurrentActivity as FragmentActivity;

            var biometricPrompt = new BiometricPrompt(activity, executor, new AuthenticationCallback(this));

            // Because a negative button is set, tapping Cancel ends the prompt through
            // OnAuthenticationError, which resolves the result as false.
            var promptInfo = new BiometricPrompt.PromptInfo.Builder()
                .SetTitle("Authentication")
                .SetDescription(reason)
                .SetNegativeButtonText("Cancel")
                .Build();

            // Timeout path: the token callback runs on a timer thread, so the prompt is cancelled
            // on the main thread and the result becomes false; if the prompt already settled,
            // TrySetResult keeps the earlier result.
            cancellationTokenSource.Token.Register(() =>
            {
                MainThread.BeginInvokeOnMainThread(() => biometricPrompt.CancelAuthentication());
                tcs.TrySetResult(false);
            });

            biometricPrompt.Authenticate(promptInfo);

            try
            {
                // Resolves true only via OnAuthenticationSucceeded; an error, Cancel or the
                // timeout gives false, and a non-matching finger leaves the task pending until one
                // of those occurs.
                return await tcs.Task;

            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                return false;
            }
        }

        private class AuthenticationCallback : BiometricPrompt.AuthenticationCallback
        {
            private readonly AuthenticatorAndroid _authenticator;

            public AuthenticationCallback(AuthenticatorAndroid authenticator)
            {
                _authenticator = authenticator;
            }

            public override void OnAuthenticationSucceeded(BiometricPrompt.AuthenticationResult result)
            {
                base.OnAuthenticationSucceeded(result);
                _authenticator.tcs.TrySetResult(true);
            }

            public override void OnAuthenticationFailed()
            {
                base.OnAuthenticationFailed();
                // A non-match keeps the prompt open so the user can try again.
            }

            public override void OnAuthenticationError(int errorCode, Java.Lang.ICharSequence errString)
            {
                base.OnAuthenticationError(errorCode, errString);
                System.Console.Write(errString);
                // Any prompt error, including the negative button, is written to the console and
                // resolves the pending result as false.
                _authenticator.tcs.TrySetResult(false);
            }
        }

        /// <summary>
        /// Returns whatever DetectFaceAsync yields for the captured frame; failures while capturing
        /// (no activity, no camera, open or session errors) are thrown to the caller rather than
        /// turned into false.
        /// </summary>
        public async Task<bool> AuthenticateAlternativeAsync(string reason)
        {
            tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
            var activity = Xamarin.Essentials.Platform.CurrentActivity as FragmentActivity;

            

            // Capture the image using the camera
            Bitmap bitmap = await CaptureImageAsync();

            // Perform face detection on the captured image
            return await DetectFaceAsync(bitmap);
        }

        

        private async Task<bool> DetectFaceAsync(Bitmap bitmap)
        {
            var tcs = new TaskCompletionSource<bool>();
            try
            {
                tcs.TrySetResult(false);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("FaceDetection", "Error detecting faces: " + ex.Message);
                tcs.TrySetException(ex);
            }
            return await tcs.Task;
        }

        /// <summary>
        /// Returns the decoded frame, or null if the reader gave no image. The early returns await
        /// an already-faulted source, which rethrows its exception, and they occur before the
        /// ImageReader exists, so nothing needs closing.
        /// </summary>
        private async Task<Bitmap> CaptureImageAsync()
        {
            var tcs = new TaskCompletionSource<Bitmap>();

            // Get the current activity context
            var activity = Xamarin.Essentials.Platform.CurrentActivity as FragmentActivity;
            if (activity == null)
            {
                tcs.TrySetException(new Exception("Failed to get activity context."));
                return await tcs.Task;
            }

            // Get the camera manager
            var cameraManager = (CameraManager)activity.GetSystemService(Context.CameraService);

            // Get the camera ID (use the appropriate camera ID for face detection)
            string cameraId = cameraManager.GetCameraIdList().FirstOrDefault();
            // An empty id list gives null here; otherwise the first reported camera is used.
            if (cameraId == null)
            {
                tcs.TrySetException(new Exception("No camera ID found."));
                return await tcs.Task;
            }

            // Create an image reader
            var imageReader = ImageReader.NewInstance(1920, 1080, Android.Graphics.ImageFormatType.Jpeg, 1);
            // Attached before the capture starts so the frame cannot arrive unobserved; the
            // listener completes the same tcs that is awaited at the end. The last NewInstance
            // argument of 1 lets the reader hold one image at a time.
            imageReader.SetOnImageAvailableListener(new ImageAvailableListener(tcs), null);

            CameraDevice cameraDevice = null;
            CameraCaptureSession captureSession = null;
            try
            {
                // Open the camera
                cameraDevice = await OpenCameraAsync(cameraManager, cameraId);

                // Create a capture session
                captureSession = await CreateCaptureSessionAsync(cameraDevice, imageReader);

                // Create a capture request
                var captureRequestBuilder = cameraDevice.CreateCaptureRequest(CameraTemplate.StillCapture);
                // Camera2 only accepts targets that were among the session's configured surfaces,
                // which is why the same reader surface was passed to CreateCaptureSessionAsync.
                captureRequestBuilder.AddTarget(imageReader.Surface);

                // Capture the image
                await CaptureImageAsync(captureSession, captureRequestBuilder);

                // Capture completion and image arrival are separate callbacks, so the frame is
                // still awaited from the listener after the capture reports done.
                return await tcs.Task;
            }
            finally
            {
                // Closed in reverse order of creation; the null checks cover a failure before the
                // session or device existed.
                captureSession?.Close();
                cameraDevice?.Close();
                imageReader.Close();
            }
        }

        private class ImageAvailableListener : Java.Lang.Object, ImageReader.IOnImageAvailableListener
        {
            private readonly TaskCompletionSource<Bitmap> _tcs;

            public ImageAvailableListener(TaskCompletionSource<Bitmap> tcs)
            {
                _tcs = tcs;
            }

            public void OnImageAvailable(ImageReader reader)
            {
                // The using block closes the Image so the reader's single slot is freed.
                using (var image = reader.AcquireLatestImage())
                {
                    if (image != null)
                    {
                        // For JPEG the first plane holds the whole compressed file, so copying
                        // Capacity() bytes passes the complete image to BitmapFactory, which
                        // returns null if it cannot decode it.
                        var buffer = image.GetPlanes()[0].Buffer;
                        var bytes = new byte[buffer.Capacity()];
                        buffer.Get(bytes);

                        Bitmap bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                        _tcs.TrySetResult(bitmap);
                    }
                    else
                    {
                        _tcs.TrySetResult(null);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the open-camera callbacks into a task: OnOpened yields the device, while a
        /// disconnect or error closes it and faults the task. The Try* calls ignore any callback
        /// after the task has settled.
        /// </summary>
        private class CameraDeviceStateCallback : CameraDevice.StateCallback
        {
            private readonly TaskCompletionSource<CameraDevice> _tcs;

            public CameraDeviceStateCallback(TaskCompletionSource<CameraDevice> tcs)
            {
                _tcs = tcs;
            }

            public override void OnOpened(CameraDevice camera)
            {
                _tcs.TrySetResult(camera);
            }

            public override void OnDisconnected(CameraDevice camera)
            {
                camera.Close();
                _tcs.TrySetException(new System.Exception("Camera disconnected"));
            }

            public override void OnError(CameraDevice camera, CameraError error)
            {
                camera.Close();
                _tcs.TrySetException(new System.Exception($"Camera error: {error}"));
            }
        }

        private class CameraCaptureSessionStateCallback : CameraCaptureSession.StateCallback
        {
            private readonly TaskCompletionSource<CameraCaptureSession> _tcs;

            public CameraCaptureSessionStateCallback(TaskCompletionSource<CameraCaptureSession> tcs)
            {
                _tcs = tcs;
            }

            public override void OnConfigured(CameraCaptureSession session)
            {
                _tcs.TrySetResult(session);
            }

            public override void OnConfigureFailed(CameraCaptureSession session)
            {
                _tcs.TrySetException(new System.Exception("Failed to configure camera session"));
            }
        }

        private async Task<CameraDevice> OpenCameraAsync(CameraManager cameraManager, string cameraId)
        {
            var tcs = new TaskCompletionSource<CameraDevice>();
            cameraManager.OpenCamera(cameraId, new CameraDeviceStateCallback(tcs), null);
            return await tcs.Task;
        }

        private async Task<CameraCaptureSession> CreateCaptureSessionAsync(CameraDevice cameraDevice, ImageReader imageReader)
        {
            var tcs = new TaskCompletionSource<CameraCaptureSession>();
            cameraDevice.CreateCaptureSession(new List<Surface> { imageReader.Surface }, new CameraCaptureSessionStateCallback(tcs), null);
            return await tcs.Task;
        }

        private async Task CaptureImageAsync(CameraCaptureSession captureSession, CaptureRequest.Builder captureRequestBuilder)
        {
            var tcs = new TaskCompletionSource<bool>();
            captureSession.Capture(captureRequestBuilder.Build(), new CaptureCallback(tcs), null);
            await tcs.Task;
        }

        private class CaptureCallback : CameraCaptureSession.CaptureCallback
        {
            private readonly TaskCompletionSource<bool> _tcs;

            public CaptureCallback(TaskCompletionSource<bool> tcs)
            {
                _tcs = tcs;
            }

            public override void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result)
            {
                _tcs.TrySetResult(true);
            }
        }
    }

    /// <summary>
    /// Execute queues each runnable on the .NET thread pool with Task.Run and returns without
    /// waiting, so BiometricPrompt's callbacks run there.
    /// </summary>
    public class MainThreadExecutor : Java.Lang.Object, Java.Util.Concurrent.IExecutor
    {
        public void Execute(Java.Lang.IRunnable command)
        {
            System.Threading.Tasks.Task.Run(() => command.Run());
        }
    }
}
