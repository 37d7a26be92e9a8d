namespace InventoryMobil
{
    using CommunityToolkit.Maui.Converters;
    using InventoryMobil.ViewModel;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;

    public partial class PersonLeihePage : ContentPage
    {
        // Layout vun der Säit: Status, Knäppercher, Persoun, aktuell Leihen a Scanergebnisser
        private void InitializeComponent()
        {
            Binding ViewModelCommand(string path)
            {
                return new Binding(path, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(PersonLeiheViewModel)));
            }

            var resources = new ResourceDictionary();
            resources.Add("ByteArrayToImageSourceConverter", new ByteArrayToImageSourceConverter());
            Resources = resources;

            Shell.SetNavBarIsVisible(this, false);
            Title = "PersonLeihePage";

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition(new GridLength(30)));
            grid.RowDefinitions.Add(new RowDefinition(new GridLength(45)));
            grid.RowDefinitions.Add(new RowDefinition(new GridLength(60)));
            grid.RowDefinitions.Add(new RowDefinition(new GridLength(20)));
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
            grid.RowDefinitions.Add(new RowDefinition(new GridLength(20)));
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));

            // Statuszeil
            var statusLabel = new Label
            {
                Margin = new Thickness(8, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumnSpan(statusLabel, 2);
            statusLabel.SetBinding(Label.TextProperty, "StatusWeb");
            grid.Children.Add(statusLabel);

            // Knäppercher
            var buttonBar = new StackLayout
            {
                Margin = new Thickness(2, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(buttonBar, 1);
            Grid.SetColumnSpan(buttonBar, 2);

            var saveIndicator = new ActivityIndicator
            {
                BackgroundColor = Colors.Transparent,
                Color = Colors.Aquamarine
            };
            saveIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            saveIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            aiSave = saveIndicator;
            buttonBar.Children.Add(saveIndicator);

            var backButton = new Button
            {
                ImageSource = ImageSource.FromFile("pfeilback.png"),
                FontSize = 12,
                BackgroundColor = Colors.CornflowerBlue,
                Margin = new Thickness(1)
            };
            backButton.SetBinding(Button.CommandProperty, ViewModelCommand("ClickBackCommand"));
            buttonBar.Children.Add(backButton);

            var barcodeButton = new Button
            {
                Text = "",
                FontSize = 12,
                BackgroundColor = Colors.CornflowerBlue,
                Margin = new Thickness(1),
                ImageSource = ImageSource.FromFile("barcode.ico")
            };
            barcodeButton.SetBinding(Button.CommandProperty, ViewModelCommand("ClickTakeBarcodeCommand"));
            buttonBar.Children.Add(barcodeButton);

            var leiheButton = new Button
            {
                Text = "Leihe",
                FontSize = 12,
                BackgroundColor = Colors.CornflowerBlue,
                Margin = new Thickness(1)
            };
            leiheButton.SetBinding(Button.CommandProperty, ViewModelCommand("ClickTakeLeiheCommand"));
            buttonBar.Children.Add(leiheButton);

            var rueckgabeButton = new Button
            {
                Text = "Rückgabe",
                FontSize = 12,
                BackgroundColor = Colors.CornflowerBlue,
                Margin = new Thickness(1)
            };
            rueckgabeButton.SetBinding(Button.CommandProperty, ViewModelCommand("ClickTakeRueckgCommand"));
            buttonBar.Children.Add(rueckgabeButton);

            grid.Children.Add(buttonBar);

            // Persoun
            var personPanel = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(2),
                BackgroundColor = Colors.LightSteelBlue
            };
            Grid.SetRow(personPanel, 2);
            Grid.SetColumnSpan(personPanel, 2);

            var namePanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            var vornameLabel = new Label
            {
                FontSize = 18,
                Margin = new Thickness(1, 0, 2, 0),
                FontAttributes = FontAttributes.Bold
            };
            vornameLabel.SetBinding(Label.TextProperty, "AktuellePerson.Vorname");
            namePanel.Children.Add(vornameLabel);

            var nameLabel = new Label
            {
                FontSize = 18,
                Margin = new Thickness(3, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                MinimumWidthRequest = 100,
                FontAttributes = FontAttributes.Bold
            };
            nameLabel.SetBinding(Label.TextProperty, "AktuellePerson.Name");
            namePanel.Children.Add(nameLabel);

            personPanel.Children.Add(namePanel);

            var addressPanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            var strasseLabel = new Label
            {
                Margin = new Thickness(1, 0, 2, 0),
                FontSize = 14,
                MaximumHeightRequest = 40
            };
            strasseLabel.SetBinding(Label.TextProperty, "AktuellePerson.Strasse");
            addressPanel.Children.Add(strasseLabel);

            var hausNrLabel = new Label
            {
                Margin = new Thickness(3, 0, 0, 0),
                FontSize = 14,
                MaximumHeightRequest = 40,
                MaximumWidthRequest = 60
            };
            hausNrLabel.SetBinding(Label.TextProperty, "AktuellePerson.HausNr");
            addressPanel.Children.Add(hausNrLabel);

            var plzLabel = new Label
            {
                Margin = new Thickness(5, 0, 2, 0),
                FontSize = 14,
                MaximumHeightRequest = 40
            };
            plzLabel.SetBinding(Label.TextProperty, "AktuellePerson.PLZ");
            addressPanel.Children.Add(plzLabel);

            var ortLabel = new Label
            {
                Margin = new Thickness(3, 0, 0, 0),
                FontSize = 14,
                MaximumHeightRequest = 40
            };
            ortLabel.SetBinding(Label.TextProperty, "AktuellePerson.Ort");
            addressPanel.Children.Add(ortLabel);

            personPanel.Children.Add(addressPanel);

            grid.Children.Add(personPanel);

            // aktuell Leihen
            var aktuelleLabel = new Label
            {
                Text = "Aktuelle Ausleihe",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.FromRgb(186, 202, 245)
            };
            Grid.SetRow(aktuelleLabel, 3);
            Grid.SetColumnSpan(aktuelleLabel, 2);
            grid.Children.Add(aktuelleLabel);

            var refreshView = new RefreshView();
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
            Grid.SetRow(refreshView, 4);
            Grid.SetColumn(refreshView, 0);
            Grid.SetColumnSpan(refreshView, 2);
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshLeiheCommand");

            var leiheList = new CollectionView
            {
                Background = Brush.SlateBlue,
                SelectionMode = SelectionMode.Single
            };
            Grid.SetRow(leiheList, 3);
            Grid.SetColumnSpan(leiheList, 2);
            leiheList.SetBinding(SelectableItemsView.SelectedItemProperty, "AktuellesExemplar");
            leiheList.SetBinding(ItemsView.ItemsSourceProperty, "ListaktuelleLeihe");
            ExemplarListe = leiheList;

            refreshView.Content = leiheList;
            grid.Children.Add(refreshView);

            // Scanergebnisser
            var scanLabel = new Label
            {
                Text = "Scanergebnisse",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.FromRgb(255, 191, 202)
            };
            Grid.SetRow(scanLabel, 5);
            Grid.SetColumnSpan(scanLabel, 2);
            scanLabel.SetBinding(VisualElement.IsVisibleProperty, "ScanResultRowVisible");
            grid.Children.Add(scanLabel);

            var scanList = new CollectionView
            {
                SelectionMode = SelectionMode.None
            };
            Grid.SetRow(scanList, 6);
            Grid.SetColumnSpan(scanList, 2);
            scanList.SetBinding(SelectableItemsView.SelectedItemProperty, "AktuellesExemplarScan");
            scanList.SetBinding(ItemsView.ItemsSourceProperty, "ScanResultlist");

            var scanBackground = new LinearGradientBrush
            {
                EndPoint = new Point(0, 1)
            };
            scanBackground.GradientStops.Add(new GradientStop(Color.FromRgb(171, 251, 255), 0.1f));
            scanBackground.GradientStops.Add(new GradientStop(Colors.LightSteelBlue, 1f));
            scanList.Background = scanBackground;

            scanList.ItemTemplate = new DataTemplate(CreateScanItemView);
            grid.Children.Add(scanList);

            Content = grid;
        }
    }
}
