/*
 * Loads the workshop database into bindable collections for the UI in one pass. Load makes sure
 * the database exists, then reads each entity set it shows without change tracking. It fills
 * unmapped display fields such as names, plates, work order numbers and totals by matching ids
 * across the loaded lists. Finally it replaces each observable collection's contents and rebuilds
 * the dashboard cards and service history. All derived values come from this in-memory snapshot,
 * so they are only as current as the last Load call.
 */
using System.Collections.ObjectModel;
using Microsoft.EntityFrameworkCore;
using SelvaTro.Appointments;
using SelvaTro.Core;
using SelvaTro.Customers;
using SelvaTro.Database;
using SelvaTro.Inventory;
using SelvaTro.Payments;
using SelvaTro.ServiceReception;
using SelvaTro.Vehicles;
using SelvaTro.WorkOrders;

namespace SelvaTro.UI;

public sealed class MainViewModel : ObservableObject
{
    /// <summary>
    /// The collections are get-only and keep the same instances; Load clears and refills them, so
    /// UI bindings stay attached across reloads.
    /// </summary>
    public ObservableCollection<Customer> Customers { get; } = [];
    public ObservableCollection<Vehicle> Vehicles { get; } = [];
    public ObservableCollection<ServiceReceptionRecord> ServiceReceptions { get; } = [];
    public ObservableCollection<WorkOrder> WorkOrders { get; } = [];
    public ObservableCollection<WorkOrderItem> WorkOrderItems { get; } = [];
    public ObservableCollection<InventoryItem> InventoryItems { get; } = [];
    public ObservableCollection<Appointment> Appointments { get; } = [];
    public ObservableCollection<Payment> Payments { get; } = [];
    public ObservableCollection<DashboardCard> DashboardCards { get; } = [];
    public ObservableCollection<ServiceHistoryRow> ServiceHistory { get; } = [];

    private string _statusText = "Hazır";
    public string StatusText { get => _statusText; set => SetProperty(ref _statusText, value); }

    /// <summary>
    /// Reads everything, derives the display fields and then publishes the results. The derivation
    /// loops must run before Replace so the UI never binds to half-filled objects.
    /// </summary>
    public void Load()
    {
        // Runs before the context is created so the queries below hit an existing schema.
        DatabaseInitializer.EnsureDatabase();
        // The context is disposed when Load returns. Because every query uses AsNoTracking, edits
        // to the returned objects are not saved through it.
        using var db = new SelvaTroDbContext();

        var customers = db.Customers.AsNoTracking().OrderBy(c => c.DisplayName).ToList();
        var vehicles = db.Vehicles.AsNoTracking().OrderBy(v => v.Plate).ToList();
        var inventory = db.InventoryItems.AsNoTracking().OrderBy(i => i.Name).ToList();
        var receptions = db.ServiceReceptions.AsNoTracking().OrderByDescending(r => r.ReceivedAt).ToList();
        // Items and Payments are included because PaidTotal below and BuildHistory's ChangedParts
        // and PaidTotal read these navigation collections; without the Include they would not be
        // populated.
        var orders = db.WorkOrders.Include(o => o.Items).Include(o => o.Payments).AsNoTracking().OrderByDescending(o => o.OpenedAt).ToList();
        var items = db.WorkOrderItems.AsNoTracking().OrderByDescending(i => i.CreatedAt).ToList();
        var payments = db.Payments.AsNoTracking().OrderByDescending(p => p.PaymentDate).ToList();
        var appointments = db.Appointments.AsNoTracking().OrderBy(a => a.AppointmentAt).ToList();

        // Id lookups for the join loops. ToDictionary throws on duplicate keys, which the Id key
        // column rules out.
        var customerById = customers.ToDictionary(c => c.Id);
        var vehicleById = vehicles.ToDictionary(v => v.Id);

        foreach (var v in vehicles)
        {
            v.CustomerName = customerById.TryGetValue(v.CustomerId, out var c) ? c.DisplayName : "";
            // The cast to DateTime? makes a vehicle with no work orders get null instead of
            // DateTime.MinValue. With orders opened on 3 and 9 March, it gets 9 March.
            v.LastServiceDate = orders.Where(o => o.VehicleId == v.Id).Select(o => (DateTime?)o.OpenedAt).OrderByDescending(d => d).FirstOrDefault();
        }

        foreach (var r in receptions)
        {
            r.CustomerName = customerById.TryGetValue(r.CustomerId, out var c) ? c.DisplayName : "";
            r.Plate = vehicleById.TryGetValue(r.VehicleId, out var v) ? v.Plate : "";
        }

        foreach (var o in orders)
        {
            o.CustomerName = customerById.TryGetValue(o.CustomerId, out var c) ? c.DisplayName : "";
            o.Plate = vehicleById.TryGetValue(o.VehicleId, out var v) ? v.Plate : "";
            // Sums only the payments loaded through the Include, giving 0 for an order with none.
            o.PaidTotal = o.Payments.Sum(p => p.TotalAmount);
        }

        // Linear search over orders for each item; an item whose order is not found gets an empty
        // number.
        foreach (var i in items) i.WorkOrderNo = orders.FirstOrDefault(o => o.Id == i.WorkOrderId)?.WorkOrderNo ?? "";
        foreach (var p in payments)
        {
            p.CustomerName = customerById.TryGetValue(p.CustomerId, out var c) ? c.DisplayName : "";
            p.WorkOrderNo = orders.FirstOrDefault(o => o.Id == p.WorkOrderId)?.WorkOrderNo ?? "";
        }
        foreach (var a in appointments)
        {
            a.CustomerName = customerById.TryGetValue(a.CustomerId, out var c) ? c.DisplayName : "";
            a.Plate = vehicleById.TryGetValue(a.VehicleId, out var v) ? v.Plate : "";
        }
        foreach (var c in customers)
        {
            c.VehicleCount = vehicles.Count(v => v.CustomerId == c.Id);
            // Balance is the customer's order grand totals minus their payments, matched by
            // Payment.CustomerId rather than through the order. For example, orders of 1500 and
            // 500 with payments of 1200 give 800; overpayment goes negative.
            c.Balance = orders.Where(o => o.CustomerId == c.Id).Sum(o => o.GrandTotal) - payments.Where(p => p.CustomerId == c.Id).Sum(p => p.TotalAmount);
        }

        Replace(Customers, customers);
        Replace(Vehicles, vehicles);
        Replace(ServiceReceptions, receptions);
        Replace(WorkOrders, orders);
        Replace(WorkOrderItems, items);
        Replace(InventoryItems, inventory);
        Replace(Appointments, appointments);
        Replace(Payments, payments);

        // Both builders work from the same lists just loaded, so the cards and history agree with
        // the grids.
        BuildDashboard(orders, appointments, inventory, payments);
        BuildHistory(orders, vehicles, customers);
        StatusText = "SQLite hazır: " + SelvaTroDbContext.DatabasePath;
    }

    /// <summary>
    /// Rebuilds the six summary cards from the loaded snapshot, with each count or sum converted to
    /// display text.
    /// </summary>
    private void BuildDashboard(IReadOnlyList<WorkOrder> orders, IReadOnlyList<Appointment> appointments, IReadOnlyList<InventoryItem> inventory, IReadOnlyList<Payment> payments)
    {
        var today = DateTime.Today;
        // Orders in any of these statuses count as in progress. "Onay Bekliyor" also matches the
        // pending offer card, so such orders appear in both counts.
        var activeStatuses = new[] { "Kabul Edildi", "Arıza Tespiti", "Onay Bekliyor", "Parça Bekleniyor", "İşlemde", "Testte" };
        DashboardCards.Clear();
        DashboardCards.Add(new DashboardCard { Title = "Bugünkü Randevular", Value = appointments.Count(a => a.AppointmentAt.Date == today).ToString(), Detail = "Planlanan servis kabul" });
        DashboardCards.Add(new DashboardCard { Title = "İşlemdeki Araçlar", Value = orders.Count(o => activeStatuses.Contains(o.Status)).ToString(), Detail = "Açık iş emri" });
        DashboardCards.Add(new DashboardCard { Title = "Teslime Hazır", Value = orders.Count(o => o.Status == "Hazır").ToString(), Detail = "Müşteri bekliyor" });
        DashboardCards.Add(new DashboardCard { Title = "Bekleyen Teklif", Value = orders.Count(o => o.Status is "Teklif Bekliyor" or "Onay Bekliyor").ToString(), Detail = "Onay sürecinde" });
        // Only payments dated today count. "C0" formats with the current culture's currency and no
        // decimals.
        DashboardCards.Add(new DashboardCard { Title = "Günlük Gelir", Value = payments.Where(p => p.PaymentDate.Date == today).Sum(p => p.TotalAmount).ToString("C0"), Detail = "Kasa tahsilatı" });
        // Uses <=, so an item sitting exactly at its critical level is already counted.
        DashboardCards.Add(new DashboardCard { Title = "Kritik Stok", Value = inventory.Count(i => i.CurrentStock <= i.CriticalStock).ToString(), Detail = "Sipariş gerektirir" });
    }

    /// <summary>
    /// Builds one history row per work order, newest opened first, combining the order with its
    /// vehicle and customer. A missing vehicle or customer yields empty text and zero mileage.
    /// </summary>
    private void BuildHistory(IReadOnlyList<WorkOrder> orders, IReadOnlyList<Vehicle> vehicles, IReadOnlyList<Customer> customers)
    {
        ServiceHistory.Clear();
        foreach (var order in orders.OrderByDescending(o => o.OpenedAt))
        {
            var vehicle = vehicles.FirstOrDefault(v => v.Id == order.VehicleId);
            var customer = customers.FirstOrDefault(c => c.Id == order.CustomerId);
            ServiceHistory.Add(new ServiceHistoryRow
            {
                Date = order.OpenedAt,
                WorkOrderNo = order.WorkOrderNo,
                Plate = vehicle?.Plate ?? "",
                CustomerName = customer?.DisplayName ?? "",
                Operations = order.PlannedOperations,
                ChangedParts = string.Join(", ", order.Items.Where(i => i.ItemType.Contains("Parça")).Select(i => i.Description)),
                Status = order.Status,
                PaidTotal = order.Payments.Sum(p => p.TotalAmount),
                GrandTotal = order.GrandTotal,
                Mileage = vehicle?.Mileage ?? 0,
                WarrantyEndsAt = order.WarrantyEndsAt
            });
        }
    }

    /// <summary>
    /// Clears and re-adds items one by one rather than swapping the instance, so existing bindings
    /// see the new contents.
    /// </summary>
    private static void Replace<T>(ObservableCollection<T> target, IEnumerable<T> source)
    {
        target.Clear();
        foreach (var item in source) target.Add(item);
    }
}

/// <summary>
/// Display-only row for the service history grid, filled by BuildHistory and not mapped to a table.
/// </summary>
public sealed class ServiceHistoryRow
{
    public DateTime Date { get; set; }
    public string WorkOrderNo { get; set; } = "";
    public string Plate { get; set; } = "";
    public string CustomerName { get; set; } = "";
    public string Operations { get; set; } = "";
    public string ChangedParts { get; set; } = "";
    public string Status { get; set; } = "";
    public decimal PaidTotal { get; set; }
    public decimal GrandTotal { get; set; }
    public int Mileage { get; set; }
    public DateTime? WarrantyEndsAt { get; set; }
}
