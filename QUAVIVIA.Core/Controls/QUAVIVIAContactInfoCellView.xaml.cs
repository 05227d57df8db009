/*
 * Shows a contact card whose title, name, email and URL come from bindable IBaseModel properties.
 * Each property's change callback casts the new value to StudyContent and copies its Value into a
 * label defined in the XAML. Title and name are plain text, while the email and URL labels are
 * shown only when that text is non-empty, and each gets a tap recognizer. A tap calls back into
 * the cell, which runs the bound EmailCommand or UrlCommand with the current model's Value as
 * parameter. Because of that, the commands can be bound before or after the models.
 */
using QUAVIVIA.Core.Models;
using System.Windows.Input;
using Xamarin.Forms;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIAContactInfoCellView : ContentView
    {
        #region Properties

        /// <summary>
        /// Xamarin.Forms runs the change callback only when the stored value really changes, so
        /// setting an equal model again does not rewrite the label.
        /// </summary>
        public static BindableProperty TitleProperty = BindableProperty.Create(propertyName: "Title", 
                                                                                returnType: typeof(IBaseModel), 
                                                                                declaringType: typeof(QUAVIVIAContactInfoCellView),
                                                                                defaultValue: default(IBaseModel),
                                                                                propertyChanged: OnTitlePropertyChanged);
        public IBaseModel Title
        {
            get { return (IBaseModel)GetValue(TitleProperty); }
            set
            {
                // This is the static object.Equals, which also handles nulls, so an equal value
                // returns before SetValue and before the extra OnPropertyChanged call.
                if (Equals(Title, value))
                {
                    return;
                }
                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        public static BindableProperty NameProperty = BindableProperty.Create(propertyName: "Name",
                                                                        returnType: typeof(IBaseModel),
                                                                        declaringType: typeof(QUAVIVIAContactInfoCellView),
                                                                        defaultValue: default(IBaseModel),
                                                                        propertyChanged: OnNamePropertyChanged);
        public IBaseModel Name
        {
            get { return (IBaseModel)GetValue(NameProperty); }
            set
            {
                if (Equals(Name, value))
                {
                    return;
                }
                SetValue(NameProperty, value);
                OnPropertyChanged(nameof(Name));
            }
        }

        public static BindableProperty EmailProperty = BindableProperty.Create(propertyName: "Email",
                                                                        returnType: typeof(IBaseModel),
                                                                        declaringType: typeof(QUAVIVIAContactInfoCellView),
                                                                        defaultValue: default(IBaseModel),
                                                                        propertyChanged: OnEmailPropertyChanged);
        public IBaseModel Email
        {
            get { return (IBaseModel)GetValue(EmailProperty); }
            set
            {
                if (Equals(Email, value))
                {
                    return;
                }
                SetValue(EmailProperty, value);
                OnPropertyChanged(nameof(Email));
            }
        }

        public static BindableProperty UrlProperty = BindableProperty.Create(propertyName: "Url",
                                                                        returnType: typeof(IBaseModel),
                                                                        declaringType: typeof(QUAVIVIAContactInfoCellView),
                                                                        defaultValue: default(IBaseModel),
                                                                        propertyChanged: OnUrlPropertyChanged);
        public IBaseModel Url
        {
            get { return (IBaseModel)GetValue(UrlProperty); }
            set
            {
                if (Equals(Url, value))
                {
                    return;
                }
                SetValue(UrlProperty, value);
                OnPropertyChanged(nameof(Url));
            }
        }

        /// <summary>
        /// The command properties have no change callback. Their value is read only at tap time, in
        /// OnEmailClicked and OnUrlClicked.
        /// </summary>
        public static readonly BindableProperty EmailCommandProperty =
            BindableProperty.Create(propertyName: nameof(EmailCommand),
                                    returnType: typeof(ICommand),
                                    declaringType: typeof(QUAVIVIAContactInfoCellView),
                                    defaultValue: default(ICommand));
        public ICommand EmailCommand
        {
            get { return (ICommand)GetValue(EmailCommandProperty); }
            set
            {
                if (Equals(EmailCommand, value))
                {
                    return;
                }
                SetValue(EmailCommandProperty, value);
                OnPropertyChanged(nameof(EmailCommand));
            }
        }

        public static readonly BindableProperty UrlCommandProperty =
            BindableProperty.Create(propertyName: nameof(UrlCommand),
                                    returnType: typeof(ICommand),
                                    declaringType: typeof(QUAVIVIAContactInfoCellView),
                                    defaultValue: default(ICommand));
        public ICommand UrlCommand
        {
            get { return (ICommand)GetValue(UrlCommandProperty); }
            set
            {
                if (Equals(UrlCommand, value))
                {
                    return;
                }
                SetValue(UrlCommandProperty, value);
                OnPropertyChanged(nameof(UrlCommand));
            }
        }

        #endregion

        /// <summary>
        /// InitializeComponent creates the named labels from the XAML, and every change callback
        /// writes to them, so values set after construction find them in place.
        /// </summary>
        public QUAVIVIAContactInfoCellView()
        {
            InitializeComponent();
        }

        static void OnTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // If the bindable is of another type, cell is null and the callback does nothing.
            var cell = bindable as QUAVIVIAContactInfoCellView;
            if (cell != null)
            {
                // The property is declared as IBaseModel, but the value must be a StudyContent:
                // any other model type fails this cast. Null empties the label.
                StudyContent studyContent = (StudyContent)newValue;
                // Unlike the email and URL labels, the title label is never hidden; a null model
                // or an empty Value just leaves it blank.
                cell.TitleLabel.Text = studyContent?.Value;
            }
        }

        static void OnNamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var cell = bindable as QUAVIVIAContactInfoCellView;
            if (cell != null)
            {
                // This follows the title's pattern: a null model sets the name text to null, and
                // any other model type fails the cast.
                StudyContent studyContent = (StudyContent)newValue;
                cell.NameLabel.Text = studyContent?.Value;
            }
        }

        static void OnEmailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var cell = bindable as QUAVIVIAContactInfoCellView;
            // Here the cast and the Value read run before the cell check, so a non-StudyContent
            // value fails even when the bindable is not this cell type.
            StudyContent studyContent = (StudyContent)newValue;
            string value = studyContent?.Value;

            if (cell != null)
            {
                // For example, a model whose Value is "x" shows the label with text x and a fresh
                // tap handler, while a null model or a Value of "" hides the label.
                if (!string.IsNullOrEmpty(value))
                {
                    cell.EmailLabel.Text = value;
                    cell.EmailLabel.IsVisible = true;
                    // The tap goes through OnEmailClicked, so the command and address are read
                    // when tapped, not when the text was set. It replaces any earlier recognizer.
                    cell.EmailLabel.GestureRecognizers.Clear();
                    cell.EmailLabel.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = new Command(() =>
                        {
                            cell.OnEmailClicked();
                        })

                    });
                }
                else
                {
                    // Hiding keeps the earlier text and tap recognizer on the label, but the
                    // hidden label gets no taps, and the next non-empty value replaces both.
                    cell.EmailLabel.IsVisible = false;
                }
            }
        }

        void OnEmailClicked()
        {
            // When no command is bound, the null-conditional skips the whole call, so Email is not
            // read and the tap does nothing. Otherwise the parameter is the Value of the Email
            // model held at tap time.
            EmailCommand?.Execute(Email.Value);
        }

        static void OnUrlPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var cell = bindable as QUAVIVIAContactInfoCellView;
            // The URL callback mirrors the email one, including the cast running before the cell
            // check.
            StudyContent studyContent = (StudyContent)newValue;
            string value = studyContent?.Value;

            if (cell != null)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    cell.UrlLabel.Text = value;
                    cell.UrlLabel.IsVisible = true;
                    // Clearing first keeps a single recognizer on the label, so repeated URL
                    // changes don't make one tap run UrlCommand several times.
                    cell.UrlLabel.GestureRecognizers.Clear();
                    cell.UrlLabel.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = new Command(() => 
                        {
                            // The lambda captures the cell, so the tap always goes to this
                            // instance's OnUrlClicked, which reads UrlCommand and Url as they are
                            // at that moment.
                            cell.OnUrlClicked();
                        })
                    
                    });
                }
                else
                {
                    // As with email, the old text and recognizer stay on the hidden label until a
                    // non-empty value replaces them.
                    cell.UrlLabel.IsVisible = false;
                }
            }
        }

        void OnUrlClicked()
        {
            // When no command is bound the tap does nothing and Url is not read; otherwise
            // UrlCommand gets the current Url model's Value.
            UrlCommand?.Execute(Url.Value);
        }
    }
}
