using System;
using System.Collections.Generic;
using Xunit;
using ZalneVo.Shared;

namespace Tests
{
    public class OrderTests
    {
        private static Order TwoShopOrder()
        {
            return new Order
            {
                Number = "A-17",
                OpenTime = DateTime.Now.AddMinutes(-30),
                Items = new List<OrderItem>
                {
                    new OrderItem(Guid.NewGuid(), "Kitchen", "Burger", 2, "cheese, bacon"),
                    new OrderItem(Guid.NewGuid(), "Bar", "Lemonade", 1)
                }
            };
        }

        [Fact]
        public void OpenOrderReportsItsStateAndShopItems()
        {
            Order order = TwoShopOrder();
            var raised = new List<string>();
            order.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            order.RaisePropertyChanged(nameof(Order.State));

            Assert.False(order.Closed);
            Assert.InRange(order.Duration.TotalMinutes, 29.9, 31);
            Assert.Equal("Lemonade", Assert.Single(order.GetShopItems("Bar")).Product);
            Assert.Equal(new[] { "State" }, raised);
        }

        [Theory]
        [InlineData(OrderState.Paid, OrderCookState.HandedOver, true)]
        [InlineData(OrderState.Paid, OrderCookState.Prepared, false)]
        [InlineData(OrderState.NotPaid, OrderCookState.HandedOver, false)]
        public void ClosedNeedsPaymentAndHandOver(OrderState state, OrderCookState cookState, bool closed)
        {
            Order order = new Order { State = state, CookState = cookState };

            Assert.Equal(closed, order.Closed);
        }

        [Fact]
        public void BlankShopReturnsTheItemsListItself()
        {
            Order order = TwoShopOrder();

            Assert.Same(order.Items, order.GetShopItems(" "));
            Assert.NotSame(order.Items, order.GetShopItems("Kitchen"));
        }

        [Fact]
        public void ClosedOrderDurationStopsAtClosedTime()
        {
            DateTime open = new DateTime(2026, 1, 5, 12, 0, 0);
            Order order = new Order { OpenTime = open, ClosedTime = open.AddMinutes(45) };

            Assert.Equal(TimeSpan.FromMinutes(45), order.Duration);
        }

        [Fact]
        public void OrderItemSplitsModifiersAndReportsChanges()
        {
            OrderItem item = new OrderItem(Guid.NewGuid(), "Kitchen", "Burger", 1, "cheese, bacon");
            string raised = null;
            item.PropertyChanged += (s, e) => raised = e.PropertyName;

            item.RaisePropertyChanged(nameof(OrderItem.State));

            Assert.Equal(new[] { "cheese", " bacon" }, item.Modificators);
            Assert.Equal(OrderItemState.Ordered, item.State);
            Assert.False(item.IsCancelled);
            Assert.Equal("State", raised);
            item.State = OrderItemState.Cancelled;
            Assert.True(item.IsCancelled);
        }

        [Fact]
        public void OrderItemRulesForShopProductAndEmptyModifiers()
        {
            Assert.Throws<ArgumentNullException>(() => new OrderItem(Guid.NewGuid(), null, "Burger", 1));
            Assert.Throws<ArgumentNullException>(() => new OrderItem(Guid.NewGuid(), "Kitchen", null, 1));
            Assert.Empty(new OrderItem(Guid.NewGuid(), "Kitchen", "Burger", 1, "").Modificators);
            Assert.Empty(new OrderItem(Guid.NewGuid(), "Kitchen", "Burger", 1, null).Modificators);
        }

        [Fact]
        public void SerializerRoundTripsAnOrderWithItems()
        {
            Order order = TwoShopOrder();

            Order back = Serializer.DeserialiseFromBinary<Order>(Serializer.SerialiseIntoBinary(order));

            Assert.Equal("A-17", back.Number);
            Assert.Equal(order.OpenTime, back.OpenTime);
            Assert.Equal(new[] { "Burger", "Lemonade" }, back.Items.ConvertAll(i => i.Product));
            Assert.Equal(new[] { "cheese", " bacon" }, back.Items[0].Modificators);
            Assert.Equal(2m, back.Items[0].Quantity);
        }

        [Fact]
        public void SerializerRoundTripsOrderChanges()
        {
            OrderChanges changes = new OrderChanges { OrderNumber = "A-17", State = OrderState.Paid, CookState = OrderCookState.HandedOver };

            OrderChanges back = Serializer.DeserialiseFromBinary<OrderChanges>(Serializer.SerialiseIntoBinary(changes));

            Assert.Equal("A-17", back.OrderNumber);
            Assert.Equal(OrderState.Paid, back.State);
            Assert.Equal(OrderCookState.HandedOver, back.CookState);
        }
    }
}
