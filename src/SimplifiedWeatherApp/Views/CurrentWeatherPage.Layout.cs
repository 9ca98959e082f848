/*
 * Builds the whole view tree of the current-weather page in code and keeps the labels and images
 * that later receive live data as fields. InitializeComponent places a layered header with the
 * current conditions above a five-column forecast strip. The static helpers create the repeated
 * white labels, detail cells and forecast tiles. The texts set here are only initial values until
 * the weather requests overwrite them.
 */
using Xamarin.Forms;

namespace SimplifiedWeatherApp.Views
{
    public partial class CurrentWeatherPage : ContentPage
    {
        /// <summary>
        /// These fields are assigned inside InitializeComponent, so it must run before any code
        /// writes to them.
        /// </summary>
        private Image bgImg, iconImg, iconOneImg, iconTwoImg, iconThreeImg, iconFourImg, iconFiveImg;
        private Label descriptionTxt, cityTxt, dateTxt, temperatureTxt, humidityTxt, windTxt, pressureTxt, cloudinessTxt;
        private Label dayOneTxt, dateOneTxt, tempOneTxt, dayTwoTxt, dateTwoTxt, tempTwoTxt, dayThreeTxt, dateThreeTxt, tempThreeTxt;
        private Label dayFourTxt, dateFourTxt, tempFourTxt, dayFiveTxt, dateFiveTxt, tempFiveTxt;

        /// <summary>
        /// Root row 0 takes the remaining height for the header, and row 1 sizes to the 160-high
        /// forecast grid. The backdrop, bgImg and overlayImg span both header rows and are added
        /// first, so they draw behind the content in header row 1. The CELSIUS label's -30 top
        /// margin pulls it up under the 150-size temperature. Forecast tiles get opacity 0.4 to
        /// 0.8, rising by 0.1 per column from left to right.
        /// </summary>
        private void InitializeComponent()
        {
            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headerGrid = new Grid { RowSpacing = 0 };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var backdrop = new BoxView
            {
                BackgroundColor = Color.FromRgb(117, 133, 186),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRowSpan(backdrop, 2);
            headerGrid.Children.Add(backdrop);

            bgImg = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = "bg.png",
                Opacity = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRowSpan(bgImg, 2);
            headerGrid.Children.Add(bgImg);

            var overlayImg = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = "overlay.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRowSpan(overlayImg, 2);
            headerGrid.Children.Add(overlayImg);

            var contentGrid = new Grid();
            Grid.SetRow(contentGrid, 1);
            var contentStack = new StackLayout { Spacing = 20 };

            iconImg = new Image { Source = "cloud.png", WidthRequest = 67, HeightRequest = 50 };
            descriptionTxt = CreateLabel("Cloudy", 13);
            var summaryStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children = { iconImg, descriptionTxt }
            };

            cityTxt = CreateLabel("LONDON", 20);
            cityTxt.FontAttributes = FontAttributes.Bold;
            dateTxt = CreateLabel("SATURDAY, NOV 30", 13);
            var locationStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children = { cityTxt, dateTxt }
            };

            contentStack.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 50,
                HorizontalOptions = LayoutOptions.Center,
                Children = { summaryStack, locationStack }
            });

            temperatureTxt = CreateLabel("25", 150);
            var temperatureStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Children = { temperatureTxt, CreateLabel("°", 150) }
            };
            var unitLabel = CreateLabel("CELSIUS", 13);
            unitLabel.Margin = new Thickness(0, -30, 0, 0);
            contentStack.Children.Add(new StackLayout { Children = { temperatureStack, unitLabel } });

            var detailsGrid = new Grid
            {
                WidthRequest = 320,
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            for (int i = 0; i < 4; i++)
            {
                detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            humidityTxt = CreateDetailValue("50%");
            detailsGrid.Children.Add(CreateDetail(0, "humidity.png", humidityTxt, "Humidity"));
            windTxt = CreateDetailValue("2.6 m/s");
            detailsGrid.Children.Add(CreateDetail(1, "wind.png", windTxt, "Wind"));
            pressureTxt = CreateDetailValue("1011 hpa");
            detailsGrid.Children.Add(CreateDetail(2, "gauge.png", pressureTxt, "Pressure"));
            cloudinessTxt = CreateDetailValue("24%");
            detailsGrid.Children.Add(CreateDetail(3, "cloudiness.png", cloudinessTxt, "Cloudiness"));

            contentStack.Children.Add(detailsGrid);
            contentGrid.Children.Add(contentStack);
            headerGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(headerGrid);

            var forecastGrid = new Grid { HeightRequest = 160, ColumnSpacing = 0 };
            Grid.SetRow(forecastGrid, 1);
            for (int i = 0; i < 5; i++)
            {
                forecastGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            dayOneTxt = CreateLabel("Sunday", 13);
            dateOneTxt = CreateForecastDate("01 Dec");
            iconOneImg = CreateForecastIcon();
            tempOneTxt = CreateLabel("22", 23);
            forecastGrid.Children.Add(CreateForecastDay(0, 0.4, dayOneTxt, dateOneTxt, iconOneImg, tempOneTxt));

            dayTwoTxt = CreateLabel("Monday", 13);
            dateTwoTxt = CreateForecastDate("02 Dec");
            iconTwoImg = CreateForecastIcon();
            tempTwoTxt = CreateLabel("17", 23);
            forecastGrid.Children.Add(CreateForecastDay(1, 0.5, dayTwoTxt, dateTwoTxt, iconTwoImg, tempTwoTxt));

            dayThreeTxt = CreateLabel("Tuesday", 13);
            dateThreeTxt = CreateForecastDate("03 Dec");
            iconThreeImg = CreateForecastIcon();
            tempThreeTxt = CreateLabel("28", 23);
            forecastGrid.Children.Add(CreateForecastDay(2, 0.6, dayThreeTxt, dateThreeTxt, iconThreeImg, tempThreeTxt));

            dayFourTxt = CreateLabel("Wednesday", 13);
            dateFourTxt = CreateForecastDate("04 Dec");
            iconFourImg = CreateForecastIcon();
            tempFourTxt = CreateLabel("25", 23);
            forecastGrid.Children.Add(CreateForecastDay(3, 0.7, dayFourTxt, dateFourTxt, iconFourImg, tempFourTxt));

            dayFiveTxt = CreateLabel("Thursday", 13);
            dateFiveTxt = CreateForecastDate("02 Dec");
            iconFiveImg = CreateForecastIcon();
            tempFiveTxt = CreateLabel("17", 23);
            forecastGrid.Children.Add(CreateForecastDay(4, 0.8, dayFiveTxt, dateFiveTxt, iconFiveImg, tempFiveTxt));

            rootGrid.Children.Add(forecastGrid);
            Content = rootGrid;
        }

        /// <summary>
        /// Every text on the page comes from here as white and centred; callers adjust only size,
        /// weight or margin afterwards.
        /// </summary>
        private static Label CreateLabel(string text, double fontSize)
        {
            return new Label
            {
                Text = text,
                TextColor = Color.White,
                FontSize = fontSize,
                HorizontalOptions = LayoutOptions.Center
            };
        }

        private static Label CreateDetailValue(string text)
        {
            var label = CreateLabel(text, 14);
            label.FontAttributes = FontAttributes.Bold;
            return label;
        }

        /// <summary>
        /// Sets the cell's Grid column itself, so the caller only adds it to detailsGrid; the -5
        /// margin tucks the caption under the value.
        /// </summary>
        private static View CreateDetail(int column, string iconSource, Label valueLabel, string caption)
        {
            var captionLabel = CreateLabel(caption, 11);
            captionLabel.Margin = new Thickness(0, -5, 0, 0);

            var detail = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new Image { Source = iconSource, HeightRequest = 25, HorizontalOptions = LayoutOptions.Center },
                    new StackLayout
                    {
                        Spacing = 7,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Children = { valueLabel, captionLabel }
                    }
                }
            };
            Grid.SetColumn(detail, column);
            return detail;
        }

        private static Label CreateForecastDate(string text)
        {
            var label = CreateLabel(text, 10);
            label.Margin = new Thickness(0, -5, 0, 0);
            return label;
        }

        private static Image CreateForecastIcon()
        {
            return new Image
            {
                Source = "cloud.png",
                Margin = new Thickness(0, 20),
                WidthRequest = 30,
                HeightRequest = 22
            };
        }

        /// <summary>
        /// Each day gets its own tinted Grid whose opacity sets its shade; the passed labels and
        /// icon are placed as they are, so the page fields still point at the displayed views.
        /// </summary>
        private static View CreateForecastDay(int column, double opacity, Label dayLabel, Label dateLabel, Image icon, Label tempLabel)
        {
            var dayGrid = new Grid
            {
                BackgroundColor = Color.FromRgb(117, 138, 186),
                Opacity = opacity
            };
            Grid.SetColumn(dayGrid, column);

            dayGrid.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    dayLabel,
                    dateLabel,
                    icon,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Center,
                        Spacing = 0,
                        Children = { tempLabel, CreateLabel("°", 23) }
                    }
                }
            });
            return dayGrid;
        }
    }
}
