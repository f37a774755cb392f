/*
 * Wraps a Xamarin.Forms navigation stack, pushing pages onto it and removing the page the
 * navigator was built with.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANRAREL.classes.helpers.utils
{
    class Navigator
    {
        INavigation navigation;
        Page page;
        public Navigator(INavigation navigation)
        {
            this.navigation = navigation;
        }

        public Navigator(INavigation navigation, Page page)
        {
            this.navigation = navigation;
            this.page = page;
        }

        public async Task NavigateToAsync(Page destination, bool animate)
        {
            // Buffered log lines are written out before each page change.
            await Logger.FlushLoggerAsync();
            await navigation.PushAsync(destination, animate);
        }

        public void RemoveCurrentPageFromStack()
        {
            // This needs the two-argument constructor; otherwise page is unset.
            navigation.RemovePage(page);
        }
    }
}
