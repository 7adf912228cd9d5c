/*
 * EF Core context over a single SQLite file whose location is the static DatabasePath, exposing
 * one set per stored entity.
 */
using Microsoft.EntityFrameworkCore;
using SelvaTro.Appointments;
using SelvaTro.Customers;
using SelvaTro.Inventory;
using SelvaTro.Payments;
using SelvaTro.ServiceReception;
using SelvaTro.Vehicles;
using SelvaTro.WorkOrders;

namespace SelvaTro.Database;

public class SelvaTroDbContext : DbContext
{
    /// <summary>
    /// Settable so callers such as the tests can point contexts at another file; set it before
    /// creating any context, since OnConfiguring reads it for each new instance.
    /// </summary>
    public static string DatabasePath { get; set; } =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelvaTro", "selvatro.db");

    public DbSet<Customer> Customers => Set<Customer>();
    public DbSet<Vehicle> Vehicles => Set<Vehicle>();
    public DbSet<ServiceReceptionRecord> ServiceReceptions => Set<ServiceReceptionRecord>();
    public DbSet<WorkOrder> WorkOrders => Set<WorkOrder>();
    public DbSet<WorkOrderItem> WorkOrderItems => Set<WorkOrderItem>();
    public DbSet<InventoryItem> InventoryItems => Set<InventoryItem>();
    public DbSet<Appointment> Appointments => Set<Appointment>();
    public DbSet<Payment> Payments => Set<Payment>();

    protected override void OnConfiguring(DbContextOptionsBuilder options) =>
        options.UseSqlite("Data Source=" + DatabasePath);
}
