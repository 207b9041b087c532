/*
 * Shows a dialog that runs a fingerprint scan through FingerprintManagerCompat and reports the
 * outcome through a TaskCompletionSource. The caller creates it with NewInstance and sets Trigger,
 * plus CryptObjectHelper if needed, before showing it, because OnResume passes both to
 * Authenticate. Scanning starts in OnResume and is cancelled in OnPause or by the Cancel button.
 * ScanForFingerprintsInOnResume records whether a cancellation should restart the scan or end the
 * dialog. The nested callback class turns authentication events into a result on Trigger, a status
 * text update, or a dismissal.
 */
using Android.App;
using Android.Content;
using Android.Hardware.Fingerprints;
using Android.Widget;
using AndroidX.Core.Hardware.Fingerprint;
using AndroidX.Core.OS;
using Java.Lang;
using Java.Security;
using Javax.Crypto;
using System;
using System.Threading.Tasks;
using static Android.Hardware.Fingerprints.FingerprintManager;
using System.Text;
using BrasaRex.Droid.Services;
using Bundle = Android.OS.Bundle;

namespace BrasaRex.Droid.Views.Fingerprint
{
    public class FingerprintApiDialogFragment : DialogFragment
    {
        private static readonly string TAG = "X:" + typeof(FingerprintApiDialogFragment).Name;
        private Button _cancelButton;
        private CancellationSignal _cancellationSignal;
        private FingerprintManagerCompat _fingerprintManager;
        /// <summary>
        /// Set by the Cancel button so that the cancellation error which follows is reported as a
        /// user cancel (code -1). It is reset each time a scan starts.
        /// </summary>
        private bool UserCancelledScan { get; set; }
        public FingerprintManagerCompat.CryptoObject CryptObjectHelper { get; set; }
        /// <summary>
        /// Completed with the outcome of the scan. Failed attempts only update FingerPrintStatus
        /// and leave the task pending, so the user can try again.
        /// </summary>
        public TaskCompletionSource<FingerprintAuthenStatus> Trigger { get; set; }
        public TextView FingerPrintStatus { get; set; }

        /// <summary>
        /// Starts true, so the first OnResume scans unless Init(false) was called.
        /// StopListeningForFingerprints overwrites it with its argument.
        /// </summary>
        private bool ScanForFingerprintsInOnResume { get; set; } = true;

        /// <summary>
        /// A non-null cancellation signal is the only marker that a scan is running.
        /// </summary>
        private bool IsScanningForFingerprints => _cancellationSignal != null;

        /// <summary>
        /// To be safe, one should check if fingerprint auth is available before calling this method
        /// </summary>
        public static FingerprintApiDialogFragment NewInstance()
        {
            var frag = new FingerprintApiDialogFragment();
            return frag;
        }

        public void Init(bool startScanning = true)
        {
            ScanForFingerprintsInOnResume = startScanning;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _fingerprintManager = FingerprintManagerCompat.From(Context);
            // The fragment instance is retained across activity recreation, so Trigger and the
            // scan state survive a rotation.
            RetainInstance = true;
            SetStyle(DialogFragmentStyle.Normal, 16974393);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.SetTitle(Resource.String.fingerprint_dialog_title);
            var view = inflater.Inflate(Resource.Layout.fingerprint_dialog, container, false);

            _cancelButton = view.FindViewById<Button>(Resource.Id.fingerprint_btn_Cancel);
            // The flag is set before stopping so that OnAuthenticationError takes the user-cancel
            // branch. Stopping with the default argument also dismisses the dialog.
            _cancelButton.Click += (sender, args) =>
            {
                UserCancelledScan = true;
                StopListeningForFingerprints();
            };

            FingerPrintStatus = view.FindViewById<TextView>(Resource.Id.fingerprint_status);

            return view;
        }

        /// <summary>
        /// Set in OnDismiss. It keeps StopListeningForFingerprints from dismissing a dialog that is
        /// already closed.
        /// </summary>
        bool isDismissed = false;

        public override void OnResume()
        {
            base.OnResume();
            if (!ScanForFingerprintsInOnResume)
            {
                return;
            }


            // Each scan gets a fresh cancellation signal and a new callback object bound to the
            // same Trigger. The flags argument is 0 and no handler is given.
            UserCancelledScan = false;
            _cancellationSignal = new CancellationSignal();
            _fingerprintManager.Authenticate(CryptObjectHelper, 0, _cancellationSignal, new SimpleAuthCallbacks(this, Trigger), null);
        }

        public override void OnPause()
        {
            base.OnPause();

            if (IsScanningForFingerprints)
            {
                // Passing true means the cancellation error that follows is ignored, and OnResume
                // starts a new scan. The dialog stays open.
                StopListeningForFingerprints(butStartListeningAgainInOnResume: true);
            }
        }

        /// <summary>
        /// Cancels and clears the signal, then dismisses unless the scan is meant to resume or the
        /// dialog is already closed. The resume flag is written even when no scan was running.
        /// </summary>
        private void StopListeningForFingerprints(bool butStartListeningAgainInOnResume = false)
        {
            if (_cancellationSignal != null)
            {
                _cancellationSignal.Cancel();
                _cancellationSignal = null;
                if (!butStartListeningAgainInOnResume && !isDismissed)
                {
                    Dismiss();
                }
            }
            ScanForFingerprintsInOnResume = butStartListeningAgainInOnResume;
        }

        public override void OnDestroyView()
        {
            // Work around bug: http://code.google.com/p/android/issues/detail?id=17423
            if (Dialog != null && RetainInstance)
            {
                // For a retained dialog, the dismiss message is cleared before the base teardown.
                Dialog.SetDismissMessage(null);
            }
            base.OnDestroyView();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            isDismissed = true;
        }

        /// <summary>
        /// Turns FingerprintManagerCompat callbacks into results on the shared Trigger and updates
        /// on the owning fragment.
        /// </summary>
        private class SimpleAuthCallbacks : FingerprintManagerCompat.AuthenticationCallback
        {
            private static readonly string TAG = "X:" + typeof(SimpleAuthCallbacks).Name;
            /// <summary>
            /// Fixed input passed through the authorised cipher to check that it can be used. The
            /// bytes themselves are not checked afterwards.
            /// </summary>
            private static readonly byte[] SECRET_BYTES = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            private readonly FingerprintApiDialogFragment _fragment;
            private TaskCompletionSource<FingerprintAuthenStatus> _trigger;

            public SimpleAuthCallbacks(FingerprintApiDialogFragment frag, TaskCompletionSource<FingerprintAuthenStatus> trigger)
            {
                _fragment = frag;
                _trigger = trigger;
            }

            /// <summary>
            /// When a cipher is present, success counts only if DoFinal completes. Padding and
            /// block-size errors are treated as a failed attempt: the status text changes and the
            /// task stays pending. Without a cipher, success is reported at once.
            /// </summary>
            public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
            {
                if (result.CryptoObject.Cipher != null)
                {
                    try
                    {
                        var doFinalResult = result.CryptoObject.Cipher.DoFinal(SECRET_BYTES);
                        ReportSuccess();
                    }
                    catch (BadPaddingException)
                    {
                        ReportAuthenticationFailed();
                    }
                    catch (IllegalBlockSizeException)
                    {
                        ReportAuthenticationFailed();
                    }
                }
                else
                {
                    ReportSuccess();
                }
            }

            /// <summary>
            /// SetResult throws if Trigger already holds a result. ReportScanFailure checks the
            /// task status first, but this method does not.
            /// </summary>
            private void ReportSuccess()
            {
                _trigger.SetResult(new FingerprintAuthenStatus()
                {
                    Status = true,
                    FingerprintStatus = FingerprintState.AcquiredGood
                });
                _fragment.Dismiss();
            }

            private void ReportScanFailure(int errMsgId, string errorMessage)
            {
                // The result is set only while the task is still pending. A TaskCompletionSource
                // task waits in WaitingForActivation, so a second report is skipped instead of
                // throwing.
                if (_trigger.Task.Status == TaskStatus.WaitingToRun || _trigger.Task.Status == TaskStatus.WaitingForActivation || _trigger.Task.Status == TaskStatus.WaitingForChildrenToComplete)
                {
                    _trigger.SetResult(new FingerprintAuthenStatus()
                    {
                        Status = false,
                        FingerprintStatus = (FingerprintState)errMsgId
                    });
                }
                // Both branches dismiss the dialog. The -1 path is the user-cancel code produced
                // in OnAuthenticationError.
                if (errMsgId == -1) //use canceled this is a artificial error message, not an actual one returned by the API
                {
                    _fragment.Dismiss();
                    return;
                }

                _fragment.Dismiss();
            }

            /// <summary>
            /// Shows the scan_failed text and leaves Trigger pending, so the scan continues and the
            /// user can retry.
            /// </summary>
            private void ReportAuthenticationFailed()
            {
                var activity = (MainActivity)_fragment.Activity;
                _fragment.FingerPrintStatus.Text = _fragment.Resources.GetString(Resource.String.scan_failed);
            }

            public override void OnAuthenticationError(int errMsgId, ICharSequence errString)
            {
                try
                {
                    // Despite the name, restartingScan is true for a cancel error while
                    // ScanForFingerprintsInOnResume is false, meaning the scan is not going to
                    // resume. Example: the Cancel button sets UserCancelledScan, and the first
                    // branch wins with code -1. After OnPause the flag is true, so a cancel error
                    // takes the "ignoring" branch and the dialog stays open.
                    var restartingScan = errMsgId == (int)FingerprintState.ErrorCanceled && !_fragment.ScanForFingerprintsInOnResume;
                    var logMsg = $"OnAuthenticationError: {errMsgId}:;'{errString}'.";
                    // A user cancel is checked first, so it overrides the raw error code.
                    if (_fragment.IsAdded && _fragment.UserCancelledScan)
                    {
                        var feedbackMsg = _fragment.Resources.GetString(Resource.String.fingerprint_error_user_canceled);
                        ReportScanFailure(-1, feedbackMsg);
                    }

                    else if (restartingScan)
                    {
                        ReportScanFailure(errMsgId, errString.ToString());
                        logMsg += " Reporting the error.";
                    }
                    else if (errMsgId == (int)FingerprintState.ErrorLockout || errMsgId == (int)FingerprintState.ErrorLockoutPermanent)
                    {
                        ReportScanFailure(errMsgId, errString.ToString());
                        logMsg += $" Reporting the error.[{FingerprintState.ErrorLockout}]";
                    }
                    else if (errMsgId == (int)FingerprintState.ErrorCanceled && _fragment.ScanForFingerprintsInOnResume)
                    {
                        // A cancellation caused by OnPause is not reported, because OnResume will
                        // start the scan again.
                        logMsg += " Ignoring the error.";
                    }
                    else
                    {
                        ReportScanFailure(errMsgId, errString.ToString());
                        logMsg += " Reporting the error.";
                    }
                }
                catch (System.Exception)
                {

                }
            }

            /// <summary>
            /// A finger that did not match only updates the status text. The scan keeps running and
            /// Trigger stays pending.
            /// </summary>
            public override void OnAuthenticationFailed()
            {
                ReportAuthenticationFailed();
            }

            /// <summary>
            /// Help messages, such as a partial or dirty scan, are shown with the same scan_failed
            /// text, and the help string is not displayed.
            /// </summary>
            public override void OnAuthenticationHelp(int helpMsgId, ICharSequence helpString)
            {
                ReportAuthenticationFailed();
            }
        }
    }
}
