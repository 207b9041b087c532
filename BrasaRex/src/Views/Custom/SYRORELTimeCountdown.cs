/*
 * A label that counts down from 100 seconds, showing the time left as minutes and seconds. The
 * constructor creates a Timer bound to TimeLabelCallBack; each callback formats the remaining
 * seconds into Time, whose setter writes the label's Text on the main thread. The Timeminute
 * bindable property can also overwrite Text directly with whatever string it receives.
 */
using System;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    class SYRORELTimeCountdown : Label
    {

        Timer timer;
        private String _time;
        public String Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                OnPropertyChanged("Time");
                // Marshals the Text update to the UI thread, so the setter can be called from any
                // thread.
                Device.BeginInvokeOnMainThread(() => this.Text = value);
            }
        }
        private double tempSeconds { get; set; }
        public String TimeminutetValue
        {
            get { return (string)GetValue(TimeminuteProperty); }
            set { SetValue(TimeminuteProperty, value); }
        }
        public SYRORELTimeCountdown() {
            Timer.TimerCallback mTimerCallback = new Timer.TimerCallback(TimeLabelCallBack);
            this.timer = new Timer(mTimerCallback, null, 1000, 1000);
            this.Text = Time;
            this.tempSeconds = 100;

        }
       
        public void TimeLabelCallBack(object x)
        {
            TimeSpan ts = TimeSpan.FromSeconds(tempSeconds);
            if (ts.TotalSeconds <= 0)
            {
                Time = "00 : 00";
                timer.Cancel();
            }
            // Example: with tempSeconds at 100, ts is 1 min 40 s, giving "01 : 40"; the counter
            // then drops to 99.
            Time = String.Format("{0:D2} : {1:D2}", ts.Minutes, ts.Seconds);
            tempSeconds--;
        }
        //-Set Bindable
        public static readonly BindableProperty TimeminuteProperty = BindableProperty.Create("Timeminute", typeof(string), typeof(Label), null, BindingMode.TwoWay, null, TimeminuteChanged);

        static void TimeminuteChanged(BindableObject bindable, object oldValue, object newValue)
        {
           
            Label thisLabel = (Label)bindable;
            thisLabel.Text = (string)newValue;

        }
    }
}
