/*
 * Shows a list whose item template is built in code. Each item shows its IdExemplar, Titel and
 * ISBN inside a bordered card. Swiping an item reveals a "Zurückgeben" action that runs the page
 * view model's RueckExemplarCommand with that item. Every navigation to the page asks the view
 * model to refresh through AktualisiereMich.
 */
using InventoryMobil.ViewModel;

namespace InventoryMobil;

public partial class PersonLeihePage : ContentPage
{
    /// <summary>
    /// Suppresses analyzer rule IDE0305 for this constructor only.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("CollectionExpressionTarget", "IDE0305:Sammlungsinitialisierung vereinfachen", Justification = "<Ausstehend>")]
    public PersonLeihePage(PersonLeiheViewModel viewmodel)
	{
		InitializeComponent();
        // OnNavigatedTo casts BindingContext back to PersonLeiheViewModel, so it must keep holding
        // that type.
        this.BindingContext = viewmodel;
        // The factory runs for each cell the list creates, so every cell gets its own fresh view
        // tree and no views are shared between items.
        ExemplarListe.ItemTemplate = new DataTemplate(() =>
        {
            var titelLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = Colors.LightSteelBlue
            };

            // Binding paths are plain strings resolved against each item at runtime, so a
            // misspelled or missing property leaves the label empty without a compile error.
            titelLabel.SetBinding(Label.TextProperty, "Titel");


            var isbnLabelStatic = new Label { Text = "ISBN: ", FontSize = 14 };

            var isbnLabelVariable = new Label { FontSize = 14 };
            isbnLabelVariable.SetBinding(Label.TextProperty, "ISBN");

            var isbnlayout = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 8, BackgroundColor = Color.FromArgb("#BACAF5") };
            isbnlayout.Children.Add(isbnLabelStatic);
            isbnlayout.Children.Add(isbnLabelVariable);

            var idLabelStatic = new Label { Text = "Id: ", FontSize = 12 };
            var idLabelVariable = new Label { FontSize = 12 };

            idLabelVariable.SetBinding(Label.TextProperty, "IdExemplar");

            var idLayout = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 8, BackgroundColor = Color.FromArgb("#BACAF5") };

            idLayout.Children.Add(idLabelStatic);
            idLayout.Children.Add(idLabelVariable);

            var tapLayout = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 2, Margin = new Thickness(4, 4, 4, 0) };

            tapLayout.Children.Add(idLayout);
            tapLayout.Children.Add(titelLabel);
            tapLayout.Children.Add(isbnlayout);

            var swipeItem = new SwipeItem
            {
                Text = "Zurückgeben",
                BackgroundColor = Colors.LightGreen,
            };
            // Inside the template the binding context is the item, so the relative source climbs
            // to the nearest ancestor whose binding context is a PersonLeiheViewModel to reach the
            // command.
            swipeItem.SetBinding(MenuItem.CommandProperty, new Binding
            {
                Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(PersonLeiheViewModel)),
                Path = nameof(PersonLeiheViewModel.RueckExemplarCommand)
            });
            // The "." path passes the whole item as the command parameter.
            swipeItem.SetBinding(MenuItem.CommandParameterProperty, new Binding ("."));

            // Right items are revealed by swiping from right to left.
            SwipeItems rightItems = new SwipeItems();
            rightItems.Add(swipeItem);

            var swipeContainer = new SwipeView
            {
                RightItems = rightItems,
                Padding = new Thickness(5, 2),
                Content = new Grid
                {
                    Children =
                    {
                        new Border
                        {
                            Content = tapLayout,
                            Stroke = Brush.Black,
                            StrokeThickness = 2
                        }
                    }
                }
            };

            return swipeContainer;
        });

    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // The discard drops the returned value without awaiting it, so the page appears while the
        // refresh is still running.
        _ = ((PersonLeiheViewModel)BindingContext).AktualisiereMich();
    }
}
