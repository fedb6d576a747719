/*
 * Holds the progress state of a check-in for a bound view: a current and total progress amount and
 * a text description. Each setter returns early when the new value equals the stored one, and
 * otherwise stores it and raises a change notification named by a string literal, which must match
 * the property name. Because double comparison is exact, assigning NaN always notifies, since NaN
 * never equals itself.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Sync
{
    public class UICheckInCompanyFile : UIObject<CheckInCompanyFile>
    {
        private double _currentProgress;
        private double _totalProgress;

        private string _progressDescription;

        public double CurrentProgress
        {
            get { return _currentProgress; }

            set 
            {
                if (_currentProgress == value)
                {
                    return;
                }

                _currentProgress = value;
                OnPropertyChanged("CurrentProgress");
            }
        }

        public double TotalProgress
        {
            get { return _totalProgress; }

            set
            {
                if (_totalProgress == value)
                {
                    return;
                }

                _totalProgress = value;
                OnPropertyChanged("TotalProgress");
            }
        }

        public string ProgressDescription
        {
            get { return _progressDescription; }

            set
            {
                if (_progressDescription == value)
                {
                    return;
                }

                _progressDescription = value;
                OnPropertyChanged("ProgressDescription");
            }
        }
    }
}
