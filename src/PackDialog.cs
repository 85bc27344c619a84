// The card dialog's layout for the contents of a pack (chest): one tile per reward, each granted
// when tapped.
public class PackDialog : CardDialog
{
}
