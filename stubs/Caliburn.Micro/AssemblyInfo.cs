// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: maps the XAML
// namespace the views use (xmlns:cal="http://www.caliburnproject.org", for cal:Message.Attach).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]
[assembly: XmlnsPrefix("http://www.caliburnproject.org", "cal")]
