/*
 * Console entry point that loads the main view model once, prints its status line and dashboard
 * cards, then prints every list it exposes under a Turkish heading.
 */
using SelvaTro.UI;

var vm = new MainViewModel();
vm.Load();

Console.WriteLine(vm.StatusText);
foreach (var card in vm.DashboardCards) Console.WriteLine($"{card.Title}: {card.Value} ({card.Detail})");

// Balances and totals use the C0 currency format: current culture symbol, no decimal places.
Print("Müşteriler", vm.Customers, c => [c.DisplayName, c.VehicleCount, c.Balance.ToString("C0")]);
Print("Araçlar", vm.Vehicles, v => [v.Plate, v.CustomerName, v.Mileage, v.LastServiceDate]);
Print("Servis Kabulleri", vm.ServiceReceptions, r => [r.ReceptionNo, r.ReceivedAt, r.Plate, r.CustomerName, r.CustomerComplaint]);
Print("İş Emirleri", vm.WorkOrders, o => [o.WorkOrderNo, o.Plate, o.CustomerName, o.Status, o.PaidTotal.ToString("C0"), o.GrandTotal.ToString("C0")]);
Print("İş Emri Kalemleri", vm.WorkOrderItems, i => [i.WorkOrderNo, i.ItemType, i.Description]);
Print("Stok", vm.InventoryItems, i => [i.Name, i.CurrentStock, i.CriticalStock]);
Print("Randevular", vm.Appointments, a => [a.AppointmentAt, a.Plate, a.CustomerName]);
Print("Ödemeler", vm.Payments, p => [p.ReceiptNo, p.PaymentDate, p.CustomerName, p.WorkOrderNo, p.Method, p.TotalAmount.ToString("C0")]);
Print("Servis Geçmişi", vm.ServiceHistory, h => [h.Date, h.WorkOrderNo, h.Plate, h.CustomerName, h.Operations, h.ChangedParts, h.Status,
    h.PaidTotal.ToString("C0"), h.GrandTotal.ToString("C0"), h.Mileage, h.WarrantyEndsAt]);

// Prints a blank line and the heading, then one line per row with the selected fields joined by "
// | "; an empty sequence prints only the heading.
static void Print<T>(string heading, IEnumerable<T> rows, Func<T, object?[]> fields)
{
    Console.WriteLine();
    Console.WriteLine(heading);
    foreach (var row in rows) Console.WriteLine(string.Join(" | ", fields(row)));
}
