/*
 * SolverelControl with three dependency properties, ViewType, ItemSource and IsMaster, for its
 * template and bindings to use. It has no change callbacks and no logic of its own, so the values
 * only pass through to whatever binds to them.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Common.Interfaces.Statistics;

namespace DrabeVan.Controls
{
    public class StatisticCharts : SolverelControl
    {
        /// <summary>
        /// PropertyMetadata with no default gives 0.
        /// </summary>
        public static readonly DependencyProperty ViewTypeProperty =
            DependencyProperty.Register("ViewType", typeof (int), typeof (StatisticCharts),
                                        new PropertyMetadata());

        /// <summary>
        /// Defaults to null; no collection is created here.
        /// </summary>
        public static readonly DependencyProperty ItemSourceProperty =
            DependencyProperty.Register("ItemSource", typeof (ObservableCollection<IStatisticSettings>),
                                        typeof (StatisticCharts),
                                        new PropertyMetadata());

        public static readonly DependencyProperty IsMasterProperty =
            DependencyProperty.Register("IsMaster", typeof (bool), typeof (StatisticCharts), new PropertyMetadata(false));

        public bool IsMaster
        {
            get { return (bool) GetValue(IsMasterProperty); }
            set { SetValue(IsMasterProperty, value); }
        }


        public ObservableCollection<IStatisticSettings> ItemSource
        {
            get { return (ObservableCollection<IStatisticSettings>) GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        public int ViewType
        {
            get { return (int) GetValue(ViewTypeProperty); }
            set { SetValue(ViewTypeProperty, value); }
        }
    }
}
