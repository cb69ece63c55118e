using System;
using System.Collections.Generic;
using AlvaTia;
using ZalneVo.Shared;

namespace Example
{
    internal static class Program
    {
        private static void Main()
        {
            Order order = new Order
            {
                Id = 1,
                Number = "A-17",
                Table = "5",
                OpenTime = DateTime.Now.AddMinutes(-25),
                State = OrderState.NotPaid,
                CookState = OrderCookState.Preparing,
                Items = new List<OrderItem>
                {
                    new OrderItem(Guid.NewGuid(), "Kitchen", "Burger", 2, "cheese, bacon"),
                    new OrderItem(Guid.NewGuid(), "Kitchen", "Fries", 1),
                    new OrderItem(Guid.NewGuid(), "Bar", "Lemonade", 1, "no ice")
                }
            };

            Console.WriteLine("Order {0}: {1}/{2}, closed: {3}, open for {4:F0} min", order.Number, order.State, order.CookState, order.Closed, order.Duration.TotalMinutes);
            foreach (OrderItem item in order.GetShopItems("Kitchen"))
                Console.WriteLine("  Kitchen: {0} x{1} [{2}]", item.Product, item.Quantity, string.Join("|", item.Modificators));

            byte[] bytes = Serializer.SerialiseIntoBinary(order);
            Order back = Serializer.DeserialiseFromBinary<Order>(bytes);
            Console.WriteLine("Round trip ({0} bytes): order {1}, {2} items", bytes.Length, back.Number, back.Items.Count);
            foreach (OrderItem item in back.Items)
                Console.WriteLine("  {0}: {1} x{2} [{3}]", item.Shop, item.Product, item.Quantity, string.Join("|", item.Modificators));

            // The first use of LicenseHelper runs the licence check.
            try
            {
                Console.WriteLine("Hardware id: {0}", LicenseHelper.GetHardwareId());
            }
            catch (TypeInitializationException e)
            {
                Console.WriteLine("Licence refused: {0}", (e.InnerException ?? e).Message);
            }
        }
    }
}
