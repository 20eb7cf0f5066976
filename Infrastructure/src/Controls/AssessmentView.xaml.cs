/*
 * Shows a row of tappable images whose number comes from the numeric string AssessmentCount, and
 * marks the first N as selected, where N is the numeric string AssessmentSavingState. A change to
 * the count rebuilds the row through CreateAssessmentBar, which refills the shared Stars list, and
 * ChangeAssessment then restyles that list by index. So the count must be set before a
 * saving-state change can restyle anything. Tapping an image stores its 1-based position in
 * AssessmentSavingState, restyles the row and runs Command.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Infrastructure.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Infrastructure.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssessmentView : ContentView
    {
        #region Attributes

        /// <summary>
        /// Holds the layout that becomes Content. Each rebuild replaces it, so the previous images
        /// are dropped from the view.
        /// </summary>
        private StackLayout _stackLayout;
        /// <summary>
        /// Images in column order, where index i is position i + 1. CreateAssessmentBar clears and
        /// refills this list, and ChangeAssessment reads it by index.
        /// </summary>
        private List<Image> Stars = new List<Image>();

        #endregion Attributes

        #region Properties

        /// <summary>
        /// A two-way string holding the number of images. Every non-null change rebuilds the row.
        /// </summary>
        public static readonly BindableProperty AssessmentCountProperty = BindableProperty.Create(nameof(AssessmentCount), typeof(string), typeof(AssessmentView), default(string), BindingMode.TwoWay, propertyChanged: (AssessmentCountPropertyChanged));

        public string AssessmentCount
        {
            get => (string)GetValue(AssessmentCountProperty);
            set
            {
                // The property-changed callback assigns this property again with the same value.
                // This equality check ends that round trip instead of recursing.
                if (string.Equals(AssessmentCount, value))
                    return;
                SetValue(AssessmentCountProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(AssessmentView), default(ICommand), BindingMode.TwoWay, propertyChanged: (CommandPropertyChanged));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value))
                    return;
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A 1-based count of selected images kept as a string. The default "0" means none are
        /// selected.
        /// </summary>
        public static readonly BindableProperty AssessmentSavingStateProperty = BindableProperty.Create(nameof(AssessmentSavingState), typeof(string), typeof(AssessmentView), "0", BindingMode.TwoWay, propertyChanged: (AssessmentSavingStatePropertyChanged));

        public string AssessmentSavingState
        {
            get => (string)GetValue(AssessmentSavingStateProperty);
            set
            {
                if (string.Equals(AssessmentSavingState, value))
                    return;
                SetValue(AssessmentSavingStateProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ChangeAssessment reads this value. Selected images get 80% of it, and unselected images
        /// get the full value.
        /// </summary>
        public static readonly BindableProperty StarHeightProperty = BindableProperty.Create(nameof(StarHeight), typeof(int), typeof(AssessmentView), 40, BindingMode.TwoWay, propertyChanged: StarHeightPropertyChanged);


        public int StarHeight
        {
            get => (int)GetValue(StarHeightProperty);
            set
            {
                if (StarHeight == value)
                    return;
                SetValue(StarHeightProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty StarWidthProperty = BindableProperty.Create(nameof(StarWidth), typeof(int), typeof(AssessmentView), 40, BindingMode.TwoWay, propertyChanged: StarWidthPropertyChanged);


        public int StarWidth
        {
            get => (int)GetValue(StarWidthProperty);
            set
            {
                if (StarWidth == value)
                    return;
                SetValue(StarWidthProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Constructors

        public AssessmentView()
        {
            InitializeComponent();
            // Only a placeholder. It is not shown until CreateAssessmentBar assigns a new layout
            // to Content.
            _stackLayout = new StackLayout();
        }

        #endregion Constructors
        #region Events

        private static void AssessmentCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value is ignored, so binding null leaves the current row in place.
            if (!(bindable is AssessmentView control) || newValue == null)
                return;

            control.AssessmentCount = (string)newValue;
            
            // An empty string skips the rebuild. Any other non-numeric text makes Convert.ToInt32
            // throw FormatException.
            if (control.AssessmentCount != "")
            {
                CreateAssessmentBar(bindable, Convert.ToInt32(control.AssessmentCount));
            }
        }

        private static void CommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is AssessmentView control) || newValue == null)
                return;
            control.Command = (ICommand)newValue;
        }

        private static void AssessmentSavingStatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is AssessmentView control) || newValue == null)
                return;

            control.AssessmentSavingState = (string)newValue;

            // Both strings must be non-empty. The restyle indexes Stars up to the count, so it
            // relies on the row having been built for that count.
            if (control.AssessmentCount != "" && control.AssessmentSavingState != "")
            {
                ChangeAssessment(bindable, Convert.ToInt32(control.AssessmentCount), Convert.ToInt32(control.AssessmentSavingState));
            }
            
        }

        private static void StarHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is AssessmentView control) || newValue == null)
                return;

            control.StarHeight = (int)newValue;
        }

        private static void StarWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is AssessmentView control) || newValue == null)
                return;

            control.StarWidth = (int)newValue;
        }

        #endregion Events

        #region Methods

        private static void CreateAssessmentBar(BindableObject bindable, int count)
        {
            var control = bindable as AssessmentView;
            // A fresh layout each time discards the old images together with their tap handlers.
            control._stackLayout = new StackLayout();
            control.Content = control._stackLayout;
            control.Stars.Clear();
            var grid = new Grid();
            

            // A count of zero or less builds nothing and leaves Content empty.
            if (count > 0)
            {
                // The grid has one row and count equal columns, so image i sits in column i.
                grid.RowDefinitions.Add(new RowDefinition());
                for (int i = 0; i < count; i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                }

                for (int i = 0; i < count; i++)
                {
                    // Every image starts at 40 by 40, whatever StarHeight and StarWidth are, until
                    // ChangeAssessment resizes it.
                    var star = new Image
                    {
                        Source = "ic_empty_lemon",
                        HeightRequest = 40,
                        WidthRequest = 40,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Aspect = Aspect.AspectFill,
                    };
                    // A for loop shares i across all closures. This per-iteration copy lets each
                    // tap handler keep its own position, from 1 to count.
                    var selectedId = (i + 1);

                    var gestureArg = new TapGestureRecognizer();
                    gestureArg.Tapped += (s, e) =>
                    {
                        // Setting the property fires AssessmentSavingStatePropertyChanged, which
                        // already restyles the row, so the call below restyles it a second time
                        // with the same result.
                        control.AssessmentSavingState = selectedId.ToString();
                        ChangeAssessment(bindable, count, selectedId);

                        if (control.Command != null)
                        {
                            // Runs with a null parameter, so the command has to get the choice
                            // from the bound AssessmentSavingState.
                            control.Command.Execute(null);
                        }

                    };
                    star.GestureRecognizers.Add(gestureArg);
                    grid.Children.Add(star, i, 0);
                    control.Stars.Add(star);
                }

                control._stackLayout.Children.Add(grid);
            }

            // Reapplies an existing selection after a rebuild. For example, with state "3" and
            // count 5, the first three images are marked as selected.
            if (count > 0 && !string.IsNullOrEmpty(control.AssessmentSavingState))
            {
                ChangeAssessment(bindable, count, Convert.ToInt32(control.AssessmentSavingState));
            }
        }

        /// <summary>
        /// Restyles the first count images. For example, with count 5, selectedId 3 and StarHeight
        /// 40, indices 0 to 2 get ic_lemon at 32, and indices 3 and 4 get ic_empty_lemon at 40. A
        /// selectedId of 0 or less leaves all images unselected.
        /// </summary>
        private static void ChangeAssessment(BindableObject bindable, int count, int selectedId)
        {
            var control = bindable as AssessmentView;

            for (int i = 0; i < count; i++)
            {
                if (i < selectedId)
                {
                    control.Stars[i].Source = "ic_lemon";
                    control.Stars[i].HeightRequest = control.StarHeight * 0.8;
                    control.Stars[i].WidthRequest = control.StarWidth * 0.8;
                }
                else
                {
                    control.Stars[i].Source = "ic_empty_lemon";
                    control.Stars[i].HeightRequest = control.StarHeight;
                    control.Stars[i].WidthRequest = control.StarWidth;
                }
            }
        }


        #endregion Methods



    }
}
