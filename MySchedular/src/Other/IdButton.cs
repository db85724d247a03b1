/*
 * A WPF Button that carries an extra settable string Id.
 */
using System.Windows.Controls;

namespace MySchedular.Other
{
    class IdButton : Button
    {
        public string Id { get; set; }
    }
}
