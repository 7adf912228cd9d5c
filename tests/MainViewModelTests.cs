/*
 * Integration tests for MainViewModel against a real SQLite file in a fresh temp folder. The
 * static constructor points the context at that folder and loads one view model while the database
 * is still empty. It then seeds linked rows through EF Core and loads a second view model, so
 * every test reads shared, already-loaded state.
 */
using SelvaTro.Appointments;
using SelvaTro.Customers;
using SelvaTro.Database;
using SelvaTro.Inventory;
using SelvaTro.Payments;
using SelvaTro.ServiceReception;
using SelvaTro.UI;
using SelvaTro.Vehicles;
using SelvaTro.WorkOrders;
using Xunit;

namespace SelvaTro.Tests;

public class MainViewModelTests
{
    private static readonly DateTime Today = DateTime.Today;
    /// <summary>
    /// A GUID in the path gives each test run its own folder; the trailing data segment does not
    /// exist yet, so loading must create it.
    /// </summary>
    private static readonly string Folder = Path.Combine(Path.GetTempPath(), "selvatro-" + Guid.NewGuid(), "data");
    private static readonly MainViewModel Empty = new();
    private static readonly MainViewModel Vm = new();

    static MainViewModelTests()
    {
        // Must run before any context is created, because OnConfiguring reads the path for each
        // new context.
        SelvaTroDbContext.DatabasePath = Path.Combine(Folder, "selvatro.db");
        Empty.Load();
        using (var db = new SelvaTroDbContext())
        {
            db.Customers.AddRange(new Customer { Id = 1, DisplayName = "Ayşe Kaya" }, new Customer { Id = 2, DisplayName = "Mehmet Demir" });
            db.Vehicles.AddRange(new Vehicle { Id = 1, CustomerId = 1, Plate = "34ABC12", Mileage = 120000 },
                new Vehicle { Id = 2, CustomerId = 1, Plate = "06XYZ99" }, new Vehicle { Id = 3, CustomerId = 9, Plate = "35DEF01" });
            // IE-3 points at vehicle 8, which does not exist; opened dates put the newest-first
            // order at IE-2, IE-3, IE-1.
            db.WorkOrders.AddRange(
                new WorkOrder { Id = 1, WorkOrderNo = "IE-1", CustomerId = 1, VehicleId = 1, OpenedAt = Today.AddDays(-10), Status = "Hazır",
                    PlannedOperations = "Yağ bakımı", GrandTotal = 1000, WarrantyEndsAt = Today.AddYears(1) },
                new WorkOrder { Id = 2, WorkOrderNo = "IE-2", CustomerId = 1, VehicleId = 1, OpenedAt = Today.AddDays(-2), Status = "İşlemde", GrandTotal = 500 },
                new WorkOrder { Id = 3, WorkOrderNo = "IE-3", CustomerId = 2, VehicleId = 8, OpenedAt = Today.AddDays(-5), Status = "Onay Bekliyor", GrandTotal = 300 });
            // The history test expects the Yedek Parça and Parça items to appear as changed parts
            // and the İşçilik item not to.
            db.WorkOrderItems.AddRange(new WorkOrderItem { WorkOrderId = 1, ItemType = "Yedek Parça", Description = "Yağ filtresi", CreatedAt = Today.AddDays(-10) },
                new WorkOrderItem { WorkOrderId = 1, ItemType = "İşçilik", Description = "Montaj", CreatedAt = Today.AddDays(-9) },
                new WorkOrderItem { WorkOrderId = 2, ItemType = "Parça", Description = "Balata", CreatedAt = Today.AddDays(-2) });
            // Only M-1 falls on today, at 10:00, matching the expected 600 daily income.
            db.Payments.AddRange(new Payment { ReceiptNo = "M-1", CustomerId = 1, WorkOrderId = 1, PaymentDate = Today.AddHours(10), TotalAmount = 600 },
                new Payment { ReceiptNo = "M-2", CustomerId = 1, WorkOrderId = 2, PaymentDate = Today.AddDays(-2), TotalAmount = 100 },
                new Payment { ReceiptNo = "M-3", CustomerId = 2, WorkOrderId = 3, PaymentDate = Today.AddDays(-1), TotalAmount = 50 });
            // Yağ filtresi (2 of 5) and Balata (3 of 3) are expected as critical, so stock equal
            // to the threshold counts.
            db.InventoryItems.AddRange(new InventoryItem { Name = "Yağ filtresi", CurrentStock = 2, CriticalStock = 5 },
                new InventoryItem { Name = "Akü", CurrentStock = 10, CriticalStock = 2 }, new InventoryItem { Name = "Balata", CurrentStock = 3, CriticalStock = 3 });
            // Only the 14:00 appointment is today; the other refers to vehicle 7, which does not
            // exist.
            db.Appointments.AddRange(new Appointment { CustomerId = 2, VehicleId = 7, AppointmentAt = Today.AddDays(1) },
                new Appointment { CustomerId = 1, VehicleId = 2, AppointmentAt = Today.AddHours(14) });
            db.ServiceReceptions.AddRange(new ServiceReceptionRecord { ReceptionNo = "SK-1", CustomerId = 1, VehicleId = 1, ReceivedAt = Today.AddDays(-10) },
                new ServiceReceptionRecord { ReceptionNo = "SK-2", CustomerId = 2, VehicleId = 2, ReceivedAt = Today.AddDays(-1) });
            db.SaveChanges();
        }
        Vm.Load();
    }

    [Fact]
    public void Start_CreatesFolderAndSchema_AndSetsStatus()
    {
        Assert.True(File.Exists(Path.Combine(Folder, "selvatro.db")));
        Assert.Equal("SQLite hazır: " + Path.Combine(Folder, "selvatro.db"), Empty.StatusText);
        Assert.Equal(["0", "0", "0", "0", 0m.ToString("C0"), "0"], Empty.DashboardCards.Select(c => c.Value));
    }

    [Fact]
    public void Dashboard_CountsEachCard()
    {
        Assert.Equal(["Bugünkü Randevular", "İşlemdeki Araçlar", "Teslime Hazır", "Bekleyen Teklif", "Günlük Gelir", "Kritik Stok"], Vm.DashboardCards.Select(c => c.Title));
        Assert.Equal(["1", "2", "1", "1", 600m.ToString("C0"), "2"], Vm.DashboardCards.Select(c => c.Value));
    }

    [Fact]
    public void Customers_HaveVehicleCountAndBalance()
    {
        Assert.Equal(["Ayşe Kaya", "Mehmet Demir"], Vm.Customers.Select(c => c.DisplayName));
        // Vehicle 3 belongs to the unseeded customer 9, so Ayşe Kaya has 2 and Mehmet Demir 0.
        Assert.Equal([2, 0], Vm.Customers.Select(c => c.VehicleCount));
        // Expected balances equal grand totals minus payments: Ayşe Kaya 1000 + 500 - 600 - 100 =
        // 800, Mehmet Demir 300 - 50 = 250.
        Assert.Equal([800m, 250m], Vm.Customers.Select(c => c.Balance));
    }

    [Fact]
    public void Vehicles_HaveOwnerAndLastService_EmptyOwnerWhenMissing()
    {
        Assert.Equal(["06XYZ99", "34ABC12", "35DEF01"], Vm.Vehicles.Select(v => v.Plate));
        Assert.Equal(["Ayşe Kaya", "Ayşe Kaya", ""], Vm.Vehicles.Select(v => v.CustomerName));
        // 34ABC12 gets IE-2's newer opening date, not IE-1's; 06XYZ99 has no work order, so null.
        Assert.Equal([null, Today.AddDays(-2), null], Vm.Vehicles.Select(v => v.LastServiceDate));
    }

    [Fact]
    public void ServiceReceptions_NewestFirst_WithNames()
    {
        Assert.Equal(["SK-2 Mehmet Demir 06XYZ99", "SK-1 Ayşe Kaya 34ABC12"], Vm.ServiceReceptions.Select(r => $"{r.ReceptionNo} {r.CustomerName} {r.Plate}"));
    }

    [Fact]
    public void WorkOrders_NewestFirst_WithItemsPaymentsAndNames_EmptyPlateWhenMissing()
    {
        // Each string holds number, name, plate, paid total, item count and payment count; the
        // double space in IE-3 is its empty plate.
        Assert.Equal(["IE-2 Ayşe Kaya 34ABC12 100 1 1", "IE-3 Mehmet Demir  50 0 1", "IE-1 Ayşe Kaya 34ABC12 600 2 1"],
            Vm.WorkOrders.Select(o => $"{o.WorkOrderNo} {o.CustomerName} {o.Plate} {o.PaidTotal:0} {o.Items.Count} {o.Payments.Count}"));
    }

    [Fact]
    public void WorkOrderItems_NewestFirst_WithWorkOrderNo()
    {
        Assert.Equal(["IE-2 Balata", "IE-1 Montaj", "IE-1 Yağ filtresi"], Vm.WorkOrderItems.Select(i => $"{i.WorkOrderNo} {i.Description}"));
    }

    [Fact]
    public void Inventory_ByName()
    {
        Assert.Equal(["Akü", "Balata", "Yağ filtresi"], Vm.InventoryItems.Select(i => i.Name));
    }

    [Fact]
    public void Appointments_ByTime_EmptyPlateWhenMissing()
    {
        // Today 14:00 comes before tomorrow; the trailing space is the empty plate of missing
        // vehicle 7.
        Assert.Equal(["Ayşe Kaya 06XYZ99", "Mehmet Demir "], Vm.Appointments.Select(a => $"{a.CustomerName} {a.Plate}"));
    }

    [Fact]
    public void Payments_NewestFirst_WithNames()
    {
        Assert.Equal(["M-1 Ayşe Kaya IE-1", "M-3 Mehmet Demir IE-3", "M-2 Ayşe Kaya IE-2"], Vm.Payments.Select(p => $"{p.ReceiptNo} {p.CustomerName} {p.WorkOrderNo}"));
    }

    [Fact]
    public void ServiceHistory_RowPerOrder_WithChangedParts()
    {
        // The last row is IE-1, the oldest order, carrying planned operations as Operations and
        // mileage 120000 from vehicle 1.
        var row = Vm.ServiceHistory.Last();
        Assert.Equal(["IE-2", "IE-3", "IE-1"], Vm.ServiceHistory.Select(h => h.WorkOrderNo));
        // IE-3 has no items, so its changed parts are an empty string.
        Assert.Equal(["Balata", "", "Yağ filtresi"], Vm.ServiceHistory.Select(h => h.ChangedParts));
        Assert.Equal((Today.AddDays(-10), "34ABC12", "Ayşe Kaya", "Yağ bakımı", "Hazır", 600m, 1000m, 120000, Today.AddYears(1)),
            (row.Date, row.Plate, row.CustomerName, row.Operations, row.Status, row.PaidTotal, row.GrandTotal, row.Mileage, row.WarrantyEndsAt));
    }
}
