/*
 * Builds in code the row view for the list of scanned items: each row is a bordered card showing
 * the item's id, title and ISBN, wrapped in a SwipeView. Swiping reveals two actions, lending the
 * item or removing it from the scan list. Both actions take their command from the
 * PersonLeiheViewModel found higher up the visual tree and get the row's own item as parameter.
 */
using InventoryMobil.ViewModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace InventoryMobil;

public partial class PersonLeihePage : ContentPage
{
    // Von InitializeComponent gesetzt; die Vorlage der aktuellen Leihen gibt der Konstruktor.
    private ActivityIndicator aiSave;
    private CollectionView ExemplarListe;

    /// <summary>
    /// Each call creates a new helper and a new view tree, so every row gets its own controls
    /// instead of sharing one instance.
    /// </summary>
    private static object CreateScanItemView() => new ScanZeilenVorlage().LoadDataTemplate();

    private sealed partial class ScanZeilenVorlage
    {
        internal object LoadDataTemplate()
        {
            var swipeView = new SwipeView
            {
                Padding = new Thickness(2, 2)
            };

            var ausleihenItem = new SwipeItem
            {
                Text = "ausleihen",
                BackgroundColor = Colors.LightGreen
            };
            // FindAncestorBindingContext walks up the visual tree to the first binding context of
            // type PersonLeiheViewModel, so the command comes from the page's view model while the
            // row's binding context stays the scanned item.
            ausleihenItem.SetBinding(MenuItem.CommandProperty,
                new Binding("ItemAusleihenCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(PersonLeiheViewModel))));
            // The path "." binds to the row's binding context itself, so the command receives the
            // whole swiped item, not one of its properties.
            ausleihenItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            swipeView.RightItems = new SwipeItems { ausleihenItem };

            var entfernenItem = new SwipeItem
            {
                Text = "weg",
                BackgroundColor = Color.FromRgb(255, 191, 202)
            };
            // Same ancestor lookup as the lend action, but for the removal command; left items
            // appear on a swipe from left to right.
            entfernenItem.SetBinding(MenuItem.CommandProperty,
                new Binding("AusScanlisteEntfernenCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(PersonLeiheViewModel))));
            entfernenItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            swipeView.LeftItems = new SwipeItems { entfernenItem };

            var border = new Border
            {
                Stroke = Brush.Black,
                StrokeThickness = 2
            };

            var contentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 2,
                Margin = new Thickness(4, 0, 4, 0)
            };

            var idLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromRgb(215, 224, 249)
            };
            idLayout.Children.Add(new Label { Text = "Id: ", FontSize = 12 });
            var idLabel = new Label { FontSize = 12 };
            // A binding given only a property name has no explicit source, so it resolves against
            // each row's item.
            idLabel.SetBinding(Label.TextProperty, "IdExemplar");
            idLayout.Children.Add(idLabel);
            contentLayout.Children.Add(idLayout);

            var titelLabel = new Label
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Color.FromRgb(222, 230, 250)
            };
            titelLabel.SetBinding(Label.TextProperty, "Titel");
            contentLayout.Children.Add(titelLabel);

            var isbnLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromRgb(215, 224, 249)
            };
            isbnLayout.Children.Add(new Label { Text = "ISBN: ", FontSize = 14 });
            var isbnLabel = new Label { FontSize = 14 };
            isbnLabel.SetBinding(Label.TextProperty, "ISBN");
            isbnLayout.Children.Add(isbnLabel);
            contentLayout.Children.Add(isbnLayout);

            border.Content = contentLayout;

            var grid = new Grid();
            grid.Children.Add(border);

            swipeView.Content = grid;
            return swipeView;
        }
    }
}
