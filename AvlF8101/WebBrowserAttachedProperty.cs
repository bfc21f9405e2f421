/*
 * Attached properties that let XAML bind a WebBrowser's Source and ObjectForScripting, which are
 * plain properties and cannot be bound directly. Each property stores its value in the dependency
 * system, and its change callback copies the new value onto the browser. On any element that is
 * not a WebBrowser, the value is stored but has no effect.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace AvlF8101
{
    public static class WebBrowserAttachedProperty
    {
        // Attached SourceProperty and Event Handler
        public static readonly DependencyProperty SourceProperty = DependencyProperty.RegisterAttached("Source", typeof(string), typeof(WebBrowserAttachedProperty), new PropertyMetadata(SourcePropertyChanged));

        public static string GetSource(DependencyObject obj) { return (string)obj.GetValue(SourceProperty); }

        public static void SetSource(DependencyObject obj, string value) { obj.SetValue(SourceProperty, value); }

        public static void SourcePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The string must be an absolute URI or path, as MainWindow's combined base-directory
            // path is; a relative string makes the Uri constructor throw. A non-string value
            // clears Source.
            if (obj is WebBrowser) (obj as WebBrowser).Source = (e.NewValue is string) ? new Uri(e.NewValue as string) : null;
        }


        // Attached ObjectForScriptingProperty and Event Handler
        public static readonly DependencyProperty ObjectForScriptingProperty = DependencyProperty.RegisterAttached("ObjectForScripting", typeof(object), typeof(WebBrowserAttachedProperty), new PropertyMetadata(ObjectForScriptingPropertyChanged));

        public static object GetObjectForScripting(DependencyObject obj) { return obj.GetValue(ObjectForScriptingProperty); }

        public static void SetObjectForScripting(DependencyObject obj, object value) { obj.SetValue(ObjectForScriptingProperty, value); }

        public static void ObjectForScriptingPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The object is passed through unchanged; the browser requires a COM-visible object,
            // such as MapHost.
            if (obj is WebBrowser) (obj as WebBrowser).ObjectForScripting = e.NewValue;
        }
    }
}
