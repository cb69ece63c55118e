/*
 * Holds one order's header data and its items, and derives two values from them. Duration runs
 * against the current clock until ClosedTime is set. Closed depends on the payment and kitchen
 * states together. Items can be filtered by shop. Setters raise no change events, so callers must
 * invoke RaisePropertyChanged themselves after changing a property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ZalneVo.Shared
{
    [Serializable]
    public class Order : INotifyPropertyChanged
    {
        public int Id { get; set; }

        public string Number { get; set; }

        public DateTime OpenTime { get; set; }

        public DateTime? ClosedTime { get; set; }

        /// <summary>
        /// While ClosedTime is null, DateTime.Now is used, so the value grows on each read: an
        /// order opened at 10:00 and read at 10:45 gives 45 minutes.
        /// </summary>
        public TimeSpan Duration => (ClosedTime ?? DateTime.Now) - OpenTime;

        public OrderServiceType ServiceType { get; set; }

        public string Waiter { get; set; }

        public string Table { get; set; }

        public OrderState State { get; set; }

        public OrderCookState CookState { get; set; }

        public string Notes { get; set; }

        public List<OrderItem> Items { get; set; }

        public string ModifiedBy { get; set; }

        public bool Closed
        {
            get
            {
                // Both conditions must hold, so a paid order that is still Preparing is not
                // closed. ClosedTime plays no part here.
                return State == OrderState.Paid &&
                       CookState == OrderCookState.HandedOver;
            }
        }

        public List<OrderItem> GetShopItems(string shop)
        {
            // A null or blank shop returns the Items list reference itself, so changes to it
            // affect the order. A named shop gets a new filtered list.
            if (string.IsNullOrWhiteSpace(shop))
                return Items;

            return 
                Items.Where(w => w.Shop == shop).ToList();
        }

        /// <summary>
        /// Applies NonSerialized to the compiler-generated backing field so subscribed handlers are
        /// not included when the order is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public enum OrderState : byte
    {
        Booked = 0,
        NotPaid = 1,
        Paid = 100
    }

    public enum OrderCookState : byte
    {
        New = 0,
        Preparing = 101,
        Prepared = 102,
        HandedOver = 120,
        Cancelled = 255
    }

    public enum OrderServiceType : byte
    {
        ByWaiter,
        SelfService,
        Delivery
    }
}
