/*
 * Holds one PromptPay registration as a set of properties, plus a list wrapper for many of them.
 * Each property reads and writes its own backing field with no checks or conversion. PromptPayList
 * extends TotalRecords and its constructor creates an empty list, so callers can add items without
 * a null check unless they assign null through the setter.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class PromptPayEntity : BaseEntity
    {
        private string _promptPayID;
        private AnyIDType _type;
        /// <summary>
        /// Channel starts as PromptPayChannel.NONE, so an entity whose channel was never set reads
        /// as NONE.
        /// </summary>
        private PromptPayChannel _channel = PromptPayChannel.NONE;
        /// <summary>
        /// Nullable, so it stays null when no registration date is set.
        /// </summary>
        private DateTime? _regisDate;
        private string _accNo;
        private string _bankCode;
        private string _bankABBR;

        public string PromptPayID
        {
            get
            {
                return _promptPayID;
            }
            set
            {
                _promptPayID = value;
            }
        }

        public AnyIDType PromptPayType
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public PromptPayChannel Channel
        {
            get
            {
                return _channel;
            }
            set
            {
                _channel = value;
            }
        }

        public DateTime? RegisterDate
        {
            get
            {
                return _regisDate;
            }
            set
            {
                _regisDate = value;
            }
        }

        public string AccountNo
        {
            get
            {
                return _accNo;
            }
            set
            {
                _accNo = value;
            }
        }

        public string BankCode
        {
            get
            {
                return _bankCode;
            }
            set
            {
                _bankCode = value;
            }
        }

        public string BankABBR
        {
            get
            {
                return _bankABBR;
            }
            set
            {
                _bankABBR = value;
            }
        }

    }
    public class PromptPayList : TotalRecords
    {
        public PromptPayList()
        {
            _alerts = new List<PromptPayEntity>();
        }

        private List<PromptPayEntity> _alerts;
        /// <summary>
        /// The getter hands out the same list object, so changes made through it change this
        /// wrapper's contents; the setter replaces the list and accepts null.
        /// </summary>
        public List<PromptPayEntity> PromptPays { get { return _alerts; } set { _alerts = value; } }
    }
}
