/*
 * Holds a sequence number, a date and a Lists value as plain settable properties.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Models;

namespace Caldazo.Psicotropicos.Lib.Model
{
    public class OpenBookModel
    {
        public int Sequence { get; set; }
        public DateTime Date { get; set; }
        public Lists List { get; set; }
    }
}
