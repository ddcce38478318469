/// <summary>
/// A Window with nothing added; Open shows it and Init hides it.
/// </summary>
public class MessageWindow : Window {
}
