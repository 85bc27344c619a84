public class AlertDialog : Dialog
{
}
