/*
 * Keeps one button per background TaskCommand in the control's TaskList. AddBackTask builds the
 * button on the control's thread. The button's text follows the task's progress reports, and the
 * button is removed when the task completes. Clicking it removes the button and shows the task's
 * window again. Buttons are matched to commands by reference on their Tag, so adding the same
 * command twice still leaves a single button.
 */
using System.Linq;
using System.Windows.Controls;
using Editor.Domain.Common;

namespace Editor.Application.BackTaskBar
{
    /// <summary>后台任务：每个隐藏的任务一个按钮（显示其名称和进度）；点击按钮或调用 ReturenBackTask 时重新显示该任务的进度窗口。</summary>
    public class BackTaskBarHelper
    {
        private readonly BackTaskBar _Control;

        public BackTaskBarHelper(BackTaskBar aControl)
        {
            _Control = aControl;
        }

        public void AddBackTask(TaskCommand aComm)
        {
            if (aComm == null) return;
            InvokeHelper.Invoke(_Control, () =>
            {
                // A second add of the same command returns before any events are subscribed, so
                // handlers are not attached twice.
                if (Find(aComm) != null) return;
                var button = new Button { Tag = aComm, Content = aComm.TaskName };
                button.Click += (s, e) => ReturenBackTask(aComm);
                // A maximum of zero or less shows 0%, which avoids dividing by zero.
                aComm.ReportValueEvent += (c, v, m, d) => InvokeHelper.Invoke(button, () => button.Content = string.Format("{0} {1:0}%", c.TaskName, m > 0 ? v * 100 / m : 0));
                aComm.CompleteEvent += (c, r, m, d) => RemoveBackTask(c);
                _Control.TaskList.Items.Add(button);
            });
        }

        public void RemoveBackTask(TaskCommand aComm)
        {
            InvokeHelper.Invoke(_Control, () =>
            {
                var b = Find(aComm);
                if (b != null) _Control.TaskList.Items.Remove(b);
            });
        }

        /// <summary>把任务从任务栏移除并显示其进度窗口。</summary>
        public void ReturenBackTask(TaskCommand aComm)
        {
            if (aComm == null) return;
            RemoveBackTask(aComm);
            aComm.Show();
        }

        private Button Find(TaskCommand aComm)
        {
            // Tag is typed object, so == compares references, not command contents.
            return _Control.TaskList.Items.OfType<Button>().FirstOrDefault(b => b.Tag == aComm);
        }
    }
}
