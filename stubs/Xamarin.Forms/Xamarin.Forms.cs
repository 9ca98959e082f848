// Stand-in for Xamarin.Forms and its platform renderer, which are not rebuilt here: only the members that
// the page, App, the console host and the tests use. Views hold what is set on them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application
    {
        public Page MainPage { get; set; }
    }

    public class Page
    {
        /// <summary>
        /// Xamarin.Forms shows a dialog and completes the task once it is dismissed; here the alert
        /// is one console line and the task is already complete.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Console.WriteLine(title + ": " + message);
            return Task.CompletedTask;
        }
    }

    public class ContentPage : Page
    {
        public View Content { get; set; }
    }

    public class View
    {
        internal int Row, RowSpan, Column;

        public LayoutOptions HorizontalOptions { get; set; }
        public LayoutOptions VerticalOptions { get; set; }
        public Thickness Margin { get; set; }
        public Color BackgroundColor { get; set; }
        /// <summary>
        /// Opacity starts at 0 here, where Xamarin.Forms defaults it to 1; WidthRequest and
        /// HeightRequest start at 0 rather than -1.
        /// </summary>
        public double Opacity { get; set; }
        public double WidthRequest { get; set; }
        public double HeightRequest { get; set; }
    }

    public class Layout<T> : View where T : View
    {
        public IList<T> Children { get; } = new List<T>();
    }

    public class Grid : Layout<View>
    {
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
        public double RowSpacing { get; set; }
        public double ColumnSpacing { get; set; }

        /// <summary>
        /// Xamarin.Forms keeps these as attached bindable properties that drive layout; here they
        /// are only stored, and nothing reads them.
        /// </summary>
        public static void SetRow(View view, int row) => view.Row = row;
        public static void SetRowSpan(View view, int rowSpan) => view.RowSpan = rowSpan;
        public static void SetColumn(View view, int column) => view.Column = column;
    }

    public class StackLayout : Layout<View>
    {
        public double Spacing { get; set; }
        public StackOrientation Orientation { get; set; }
    }

    public class Label : View
    {
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
        public Aspect Aspect { get; set; }
    }

    public class BoxView : View
    {
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; }
    }

    public struct GridLength
    {
        public static GridLength Star => new GridLength(false);
        public static GridLength Auto => new GridLength(true);

        GridLength(bool isAuto)
        {
            IsAuto = isAuto;
        }

        public bool IsAuto { get; }
    }

    public struct LayoutOptions
    {
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment;
            Expands = expands;
        }

        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }
    }

    public enum LayoutAlignment
    {
        Center,
        Fill
    }

    public struct Thickness
    {
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }

    public struct Color
    {
        public static readonly Color White = FromRgb(255, 255, 255);

        public static Color FromRgb(int r, int g, int b) => new Color { R = r / 255.0, G = g / 255.0, B = b / 255.0 };

        public double R { get; private set; }
        public double G { get; private set; }
        public double B { get; private set; }
    }

    public enum Aspect
    {
        AspectFill
    }

    public enum StackOrientation
    {
        Vertical,
        Horizontal
    }

    public enum FontAttributes
    {
        None,
        Bold
    }

    public abstract class ImageSource
    {
        /// <summary>
        /// Xamarin.Forms throws for a relative URI; this stub accepts any Uri.
        /// </summary>
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };

        public static implicit operator ImageSource(string file) => new FileImageSource { File = file };
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    public class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
    }
}

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions
    {
        Compile
    }

    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; }
    }
}
