/*
 * Describes one line of an order: a product and quantity tied to a shop, with its own order and
 * kitchen states. The constructor rejects a null shop or product and starts each item as Ordered.
 * Modificators is rebuilt from the comma-separated ModifiersLine on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ZalneVo.Shared
{
    [Serializable]
    public class OrderItem : INotifyPropertyChanged
    {
        /// <summary>
        /// TimeStamp, ProductId and CookState are not set here, so they keep their defaults. For
        /// CookState that is New, which equals 0.
        /// </summary>
        public OrderItem(Guid id, string shop, string product, decimal quantity, string modifiersLine = "")
        {
            Id = id;
            Shop = shop ?? throw new ArgumentNullException(nameof(shop));
            Product = product ?? throw new ArgumentNullException(nameof(product));
            Quantity = quantity;

            ModifiersLine = modifiersLine;
            State = OrderItemState.Ordered;
        }

        public Guid Id { get; set; }

        public DateTime TimeStamp { get; set; }

        public string Shop { get; set; }

        public Guid ProductId { get; set; }

        public string Product { get; set; }

        public decimal Quantity { get; set; }

        public OrderItemState State { get; set; }

        public OrderItemCookState CookState { get; set; }

        public string ModifiersLine { get; set; }

        public List<string> Modificators
        {
            get
            {
                // "no onion, extra cheese" yields "no onion" and " extra cheese"; the leading
                // space is kept because nothing is trimmed. Each read builds a new list, so
                // editing the returned list leaves ModifiersLine unchanged.
                if (!string.IsNullOrEmpty(ModifiersLine))
                    return ModifiersLine.Split(',').ToList();

                return new List<string>();
            }
        }

        /// <summary>
        /// Only State is checked, so an item whose CookState is Cancelled still reports false here.
        /// </summary>
        public bool IsCancelled => State == OrderItemState.Cancelled;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public enum OrderItemState : byte
    {
        InProcess = 0,
        Ordered = 100,
        Cancelled = 255
    }

    public enum OrderItemCookState : byte
    {
        New = 0,
        Preparing = 101,
        Prepared = 110,
        HandedOver = 120,
        Cancelled = 255
    }
}
