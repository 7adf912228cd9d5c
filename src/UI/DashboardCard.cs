/*
 * Dashboard tile holding title, preformatted value text and detail text.
 */
namespace SelvaTro.UI;

public class DashboardCard
{
    public string Title { get; set; } = "";
    public string Value { get; set; } = "";
    public string Detail { get; set; } = "";
}
