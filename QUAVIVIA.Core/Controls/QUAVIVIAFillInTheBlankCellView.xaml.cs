/*
 * Turns a verse text with `<q>…</q>` markers into fill-in-the-blank rows, with one entry box per
 * marked answer and read-only labels for the words around them. Setting Detail stores the text and
 * rebuilds the rows. The two answer properties store lowercased expected answers, which the
 * text-changed handler compares against on each edit. The two scripture properties fill tappable
 * titles that pass the scripture key to Command. Row wrapping depends on a characters-per-line
 * estimate taken once in the constructor, so it does not follow later size changes.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QUAVIVIA.Core.Models;

namespace QUAVIVIA.Core.Controls {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class QUAVIVIAFillInTheBlankCellView : ContentView {
    /// <summary>
    /// Rough width of one character as a fraction of the font size, used both to estimate how many
    /// words fit on a row and to size each blank.
    /// </summary>
    private const double CHAR_WIDTH = 0.55;

    #region Properties/ Fields

    public static BindableProperty ScriptureOneProperty =
      BindableProperty.Create("ScriptureOne", typeof(IBaseModel),
      typeof(QUAVIVIAFillInTheBlankCellView), null, BindingMode.TwoWay,
      propertyChanged: OnScriptureOnePropertyChanged);

    public static BindableProperty ScriptureTwoProperty =
      BindableProperty.Create("ScriptureTwo", typeof(IBaseModel),
      typeof(QUAVIVIAFillInTheBlankCellView), null, BindingMode.TwoWay,
      propertyChanged: OnScriptureTwoPropertyChanged);

    public static BindableProperty DetailProperty =
      BindableProperty.Create("Detail", typeof(IBaseModel),
      typeof(QUAVIVIAFillInTheBlankCellView), null, BindingMode.TwoWay,
      propertyChanged: OnDetailPropertyChanged);

    public static BindableProperty AnswerOneProperty =
      BindableProperty.Create("AnswerOne", typeof(IBaseModel),
      typeof(QUAVIVIAFillInTheBlankCellView), null, BindingMode.TwoWay,
      propertyChanged: OnAnswerOnePropertyChanged);

    public static BindableProperty AnswerTwoProperty =
      BindableProperty.Create("AnswerTwo", typeof(IBaseModel),
      typeof(QUAVIVIAFillInTheBlankCellView), null, BindingMode.TwoWay,
      propertyChanged: OnAnswerTwoPropertyChanged);

    public static readonly BindableProperty CommandProperty =
      BindableProperty.Create("Command", typeof(ICommand),
      typeof(QUAVIVIAFillInTheBlankCellView), null, BindingMode.TwoWay);

    /// <summary>
    /// The fields below hold values the property handlers compute from bound models and that later
    /// rendering or answer checks read.
    /// </summary>
    private double _fontSize;
    private double _charSize;
    private int _charsPerLine;
    private string _source;
    private string _answerOne;
    private string _altAnswerOne;
    private string _answerTwo;
    private string _altAnswerTwo;
    /// <summary>
    /// Reads the device display info again on every access rather than storing it.
    /// </summary>
    private DisplayInfo _mainDisplayInfo => DeviceDisplay.MainDisplayInfo;

    #endregion

    public QUAVIVIAFillInTheBlankCellView() {
      InitializeComponent();
      // Example: an iOS phone gets font 20, so _charSize is 11. A 1170-pixel-wide screen at
      // density 3 is 390 units wide, 312 after the 0.8 factor, giving 28 characters per line.
      _fontSize = DeviceInfo.Platform == DevicePlatform.iOS
        ? (DeviceInfo.Idiom == DeviceIdiom.Phone ? 20 : 30)
        : (DeviceInfo.Idiom == DeviceIdiom.Phone ? 24 : 34);
      _charSize = CHAR_WIDTH * _fontSize;
      var width = _mainDisplayInfo.Width / _mainDisplayInfo.Density;
      var adjustedWidth = width * 0.8; // subtract space from padding/grid
      _charsPerLine = (int)(adjustedWidth / _charSize);
    }

    private void OnTitleClicked(int position) {
      if (position == 1)
        Command?.Execute(ScriptureOne.Key);
      else
        Command?.Execute(ScriptureTwo.Key);
    }

    private void Entry_TextChanged(object sender, TextChangedEventArgs e) {
      // QuestionId 1 selects the first answer pair, and any other id selects the second.
      var answer = ((QUAVIVIAEntry)sender).QuestionId == 1 ? _answerOne : _answerTwo;
      var altAnswer = ((QUAVIVIAEntry)sender).QuestionId == 1 ? _altAnswerOne : _altAnswerTwo;
      var currentAnswer = ((QUAVIVIAEntry)sender).Text.ToLower();
      // Clearing the box returns early, so its colour stays as it was after the last non-empty
      // edit.
      if (currentAnswer.Length == 0)
        return;
      // Both sides are lowercased, so the match ignores case but still needs exact spacing and
      // punctuation.
      if (currentAnswer.Equals(answer) || currentAnswer.Equals(altAnswer))
        ((QUAVIVIAEntry)sender).BackgroundColor = (Color)Application.Current.Resources["FITBGreen"];
      else
        ((QUAVIVIAEntry)sender).BackgroundColor = (Color)Application.Current.Resources["FITBRed"];
    }

    private static void Entry_Focused(object sender, FocusEventArgs e) {
      // do nothing
    }

    #region Observed Properties

    /// <summary>
    /// Each wrapper setter skips equal values before SetValue. Values set through bindings go
    /// straight to SetValue, and the static propertyChanged callbacks still run for them.
    /// </summary>
    public IBaseModel ScriptureOne {
      get { return (IBaseModel)GetValue(ScriptureOneProperty); }
      set {
        if (Equals(ScriptureOne, value))
          return;

        SetValue(ScriptureOneProperty, value);
        OnPropertyChanged();
      }
    }

    public IBaseModel ScriptureTwo {
      get { return (IBaseModel)GetValue(ScriptureTwoProperty); }
      set {
        if (Equals(ScriptureTwo, value))
          return;

        SetValue(ScriptureTwoProperty, value);
        OnPropertyChanged();
      }
    }

    public IBaseModel Detail {
      get { return (IBaseModel)GetValue(DetailProperty); }
      set {
        if (Equals(Detail, value))
          return;

        SetValue(DetailProperty, value);
        OnPropertyChanged();
      }
    }

    public IBaseModel AnswerOne {
      get { return (IBaseModel)GetValue(AnswerOneProperty); }
      set {
        if (Equals(AnswerOne, value))
          return;

        SetValue(AnswerOneProperty, value);
        OnPropertyChanged();
      }
    }

    public IBaseModel AnswerTwo {
      get { return (IBaseModel)GetValue(AnswerTwoProperty); }
      set {
        if (Equals(AnswerTwo, value))
          return;

        SetValue(AnswerTwoProperty, value);
        OnPropertyChanged();
      }
    }

    public ICommand Command {
      get { return (ICommand)GetValue(CommandProperty); }
      set {
        if (Equals(Command, value))
          return;

        SetValue(CommandProperty, value);
        OnPropertyChanged();
      }
    }

    private static void OnScriptureOnePropertyChanged(BindableObject bindable, object oldValue, object newValue) {
      try {
        var content = bindable as QUAVIVIAFillInTheBlankCellView;
        if (content != null && newValue != null) {
          // The value is cast to ScriptureContent although the property is declared as IBaseModel.
          // Another model type throws here, and the catch below only writes the message to the
          // console.
          content.TitleOne.Text = ((ScriptureContent)newValue).Reference;
          // A new value replaces the earlier recognizer, so a tap runs the command once.
          content.TitleOne.GestureRecognizers.Clear();
          content.TitleOne.GestureRecognizers.Add(
            new TapGestureRecognizer {
              Command = new Command(() => {
                content.OnTitleClicked(1);
              })
            });
        }
      }
      catch (Exception ex) {
        Console.WriteLine(ex.Message);
      }
    }

    private static void OnScriptureTwoPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
      try {
        var content = bindable as QUAVIVIAFillInTheBlankCellView;
        if (content != null && newValue != null) {
          var reference = ((ScriptureContent)newValue).Reference;
          // Keeps only the text after the first colon. For example, "John 3:16" shows as ", 16".
          // With no colon, IndexOf returns -1, so the whole reference is kept.
          content.TitleTwo.Text = ", " + reference.Substring(reference.IndexOf(":") + 1);
          content.TitleTwo.GestureRecognizers.Clear();
          content.TitleTwo.GestureRecognizers.Add(
            new TapGestureRecognizer {
              Command = new Command(() => {
                content.OnTitleClicked(2);
              })
            });
        }
      }
      catch (Exception ex) {
        Console.WriteLine(ex.Message);
      }
    }

    private static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
      try {
        var content = bindable as QUAVIVIAFillInTheBlankCellView;
        if (content != null && newValue != null) {
          // Rendering runs at once from the stored text and the characters-per-line estimate set
          // in the constructor, so the answers need not be set before Detail.
          content._source = ((IBaseModel)newValue).Value;
          RenderQuestionLayout(content);
        }
      }
      catch (Exception ex) {
        Console.WriteLine(ex.Message);
      }
    }

    private static void OnAnswerOnePropertyChanged(BindableObject bindable, object oldValue, object newValue) {
      try {
        var content = bindable as QUAVIVIAFillInTheBlankCellView;
        if (content != null && newValue != null) {
          // The null-conditional leaves the stored answer null when the model has none. Typed text
          // then only matches a non-null alternate answer.
          content._answerOne = ((Answer)newValue).TextAnswer?.ToLower();
          content._altAnswerOne = ((Answer)newValue).AltAnswer?.ToLower();
        }
      }
      catch (Exception ex) {
        Console.WriteLine(ex.Message);
      }
    }

    private static void OnAnswerTwoPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
      try {
        var content = bindable as QUAVIVIAFillInTheBlankCellView;
        if (content != null && newValue != null) {
          content._answerTwo = ((Answer)newValue).TextAnswer?.ToLower();
          content._altAnswerTwo = ((Answer)newValue).AltAnswer?.ToLower();
        }
      }
      catch (Exception ex) {
        Console.WriteLine(ex.Message);
      }
    }

    public static void RenderQuestionLayout(QUAVIVIAFillInTheBlankCellView content) {
      try {
        // Existing rows are removed first, so setting Detail again replaces the layout instead of
        // adding to it.
        content.QuestionLayout.Children.Clear();
        // Ids count up across all blanks in the text, so the first blank is 1 and the second is 2,
        // whatever rows they land on.
        var questionId = 1; // define first question to the left, second right
        var charCount = 0;

        // The running total adds each word's length plus one space, and integer division by
        // _charsPerLine gives the row key. With 28 per line, words taking the total to 27 share
        // key 0, and the word that pushes it to 30 starts key 1. Keys never decrease, so each
        // group is a run of consecutive words. The captured counter changes only while ToList
        // enumerates.
        var lines = content._source
          .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
          .GroupBy(w => (charCount += w.Length + 1) / content._charsPerLine)
          .Select(g => string.Join(" ", g))
          .ToList();
        foreach (var line in lines) {
          // IMPORTANT: don't pad the line or bad things happen to the padding above/below
          var lineLayout = new StackLayout {
            Orientation = StackOrientation.Horizontal, Padding = 0, Margin = 0,
            HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center
          };

          // The capturing group makes Regex.Split keep each lazily matched `<q>…</q>` piece as its
          // own element. For example, "God so <q>loved</q> the" yields "God so ", "<q>loved</q>"
          // and " the". Empty pieces are dropped.
          var words = Regex.Split(line, "(<q>[\\s\\S]+?<\\/q>)").Where(l => l != string.Empty).ToArray();
          foreach (var word in words) {
            if (word.Contains("<q>")) {
              var entry = new QUAVIVIAEntry { QuestionId = questionId++ };
              // The width comes from the length of the whole marked piece minus 4. For example,
              // "<q>loved</q>" has 12 characters, giving 8 character widths.
              entry.WidthRequest = (word.Length - 4) * content._charSize;
              entry.HeightRequest = DeviceInfo.Idiom == DeviceIdiom.Phone ? 25 : 35;
              entry.BackgroundColor = (Color)Application.Current.Resources["FITBYellow"];
              entry.HorizontalOptions = LayoutOptions.Center;
              entry.HorizontalTextAlignment = TextAlignment.Center;
              entry.Margin = new Thickness(-5, 1, -5, 1);
              entry.FontFamily = "Lato-Regular";
              entry.TextColor = Color.Black;
              entry.FontSize = content._fontSize - 2;

              // The handler is bound to this view, so answer checks read this view's stored
              // answers.
              entry.TextChanged += content.Entry_TextChanged;
              entry.Focused += Entry_Focused;

              // The underline copies the entry's requested width and negative side margins so it
              // lines up under the box.
              var underline = new BoxView() {
                WidthRequest = entry.WidthRequest, // align the lines of layout with entry
                HeightRequest = 1,
                BackgroundColor = Color.Black,
                Margin = new Thickness(-5, 0, -5, 0)
              };

              var stackLayout = new StackLayout {
                Orientation = StackOrientation.Vertical, Padding = 0, Spacing = 0
              };
              stackLayout.Children.Add(entry);
              stackLayout.Children.Add(underline);
              lineLayout.Children.Add(stackLayout);

              // A trailing comma and space on the piece is shown as its own label after the blank.
              if (word.EndsWith(", ")) {
                lineLayout.Children.Add(
                  new Label {
                    Text = ", ", FontSize = content._fontSize, FontFamily = "Lato-Regular", Margin = 0
                  });
              }
            }
            else
              lineLayout.Children.Add(
                new Label {
                  Text = word, FontSize = content._fontSize, FontFamily = "Lato-Regular", TextColor = Color.Black,
                  Margin = 0
                });
          }
          content.QuestionLayout.Children.Add(lineLayout);
        }
        // The question layout is made visible only after every row has been added. An exception
        // before this point leaves it as it was.
        content.QuestionLayout.IsVisible = true;
      }
      catch (Exception ex) {
        Console.WriteLine(ex.Message);
      }
    }

    #endregion
  }
}
