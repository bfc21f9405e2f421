/*
 * View model and COM-visible script host for the map page. MainWindowViewModel exposes the page
 * path, a MapHost and a command that asks the page script to show the selected marker by id.
 * MapHost keeps markers in an observable collection behind a CollectionViewSource and can serve as
 * a browser scripting object. OnMarkerAdded and OnMarkerMoved take decimal-degree strings and
 * store them in a packed degrees-and-minutes form. Marker and MapHost raise PropertyChanged so
 * that bindings refresh.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace AvlF8101
{
    class MainWindowViewModel
    {
        public delegate void InvokeScriptHandler(string scriptName, params object[] args);

        System.Windows.Input.ICommand _showMarkerCommand;
        InvokeScriptHandler _invokeScript;

        public MainWindowViewModel(string uri, InvokeScriptHandler invokeScript)
        {
            _invokeScript = invokeScript;
            Uri = uri;

            MapHost = new MapHost();
            // Uses the direct, undispatched InvokeScript, which is fine because commands run from
            // UI input on the UI thread; with no selection the script gets an empty id.
            _showMarkerCommand = new DelegateCommand(() => _invokeScript("showMarker", getCurrentId()));
        }

        public System.Windows.Input.ICommand ShowMarkerCommand { get { return _showMarkerCommand; } }

        public MapHost MapHost { get; private set; }
        public string Uri { get; private set; }

        private string getCurrentId()
        {
            if (MapHost.SelectedMarker == null) return "";
            return MapHost.SelectedMarker.Id;
        }
    }

    [ComVisible(true)]
    public class MapHost: INotifyPropertyChanged
    {
        CollectionViewSource _markers = new CollectionViewSource { Source = new ObservableCollection<Marker>() };
        Marker _selectedMarker = null;

        public void OnMarkerAdded(string id, string latitude, string longitude)
        {
            (_markers.Source as ObservableCollection<Marker>).Add(new Marker {Id = id, Latitude = ddToDmm(latitude), Longitude = ddToDmm(longitude), Time = DateTime.Now.ToString() });
            // The collection already reports the addition; this also tells bindings on the Markers
            // property itself.
            NotifyPropertyChanged("Markers");
        }

        public ICollectionView Markers { get { return _markers.View;  } }

        public void OnMarkerMoved(string id, string latitude, string longitude)
        {
            // Linear search that updates only the first marker with this id; an unknown id is
            // ignored and no marker is added. Marker setters raise their own change events.
            foreach (Marker marker in _markers.Source as ObservableCollection<Marker>)
            {
                if (marker.Id != id) continue;
                marker.Latitude = ddToDmm(latitude);
                marker.Longitude = ddToDmm(longitude);
                break;
            }
        }

        private string ddToDmm(string position)
        {
            // Parses with the invariant culture, so text that is not a number throws
            // FormatException. Negative values keep their sign: -35.5 gives -3500 + -30 = -3530.
            // The result is formatted in the current culture.
            double degrees = double.Parse(position, System.Globalization.CultureInfo.InvariantCulture);
            // Packs degrees and minutes into one number: 35.5 becomes 35*100 + 0.5*60 = 3530.
            return ((int)degrees * 100 + (degrees % 1.0 * 60.0)).ToString();
        }

        public Marker SelectedMarker
        {
            get { return _selectedMarker; }
            // IsSelectedMarker derives from this field, so both names are raised.
            set { _selectedMarker = value; NotifyPropertyChanged("SelectedMarker", "IsSelectedMarker"); }
        }

        /// <summary>
        /// False when nothing is selected or the selected marker has an empty id.
        /// </summary>
        public bool IsSelectedMarker { get { return _selectedMarker == null ? false : _selectedMarker.Id != ""; } }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing without subscribers and raises one event per name given.
        /// </summary>
        protected void NotifyPropertyChanged(params string[] names)
        {
            if (null != PropertyChanged)
            {
                foreach (string name in names)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Bindable marker row whose setters each raise a change event, so edits from OnMarkerMoved
    /// show without resetting the list.
    /// </summary>
    public class Marker : INotifyPropertyChanged
    {
        private string _id;
        private string _latitude;
        private string _longitude;
        private string _time;

        public string Id { get { return _id; } set { _id = value; NotifyPropertyChanged("Id"); } }
        public string Latitude { get { return _latitude; } set { _latitude = value; NotifyPropertyChanged("Latitude"); } }
        public string Longitude { get { return _longitude; } set { _longitude = value; NotifyPropertyChanged("Longitude"); } }
        public string Time { get { return _time; } set { _time = value; NotifyPropertyChanged("Time"); } }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(params string[] names)
        {
            if (null != PropertyChanged)
            {
                foreach (string name in names)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
                }
            }
        }
        #endregion
    }
}
