using System.Linq;
using System.Windows.Controls;
using Editor.Domain.Common;

namespace Editor.Application.BackTaskBar
{
    /// <summary>Background tasks: a button per hidden task (its name and progress); clicking it, or ReturenBackTask, shows the task's progress window again.</summary>
    public class BackTaskBarHelper
    {
        private readonly BackTaskBar _Control;

        public BackTaskBarHelper(BackTaskBar aControl) { _Control = aControl; }

        public void AddBackTask(TaskCommand aComm)
        {
            if (aComm == null) return;
            InvokeHelper.Invoke(_Control, () =>
            {
                if (Find(aComm) != null) return;
                var button = new Button { Tag = aComm, Content = aComm.TaskName };
                button.Click += (s, e) => ReturenBackTask(aComm);
                aComm.ReportValueEvent += (c, v, m, d) => InvokeHelper.Invoke(button, () => button.Content = string.Format("{0} {1:0}%", c.TaskName, m > 0 ? v * 100 / m : 0));
                aComm.CompleteEvent += (c, r, m, d) => RemoveBackTask(c);
                _Control.TaskList.Items.Add(button);
            });
        }

        public void RemoveBackTask(TaskCommand aComm)
        {
            InvokeHelper.Invoke(_Control, () => { var b = Find(aComm); if (b != null) _Control.TaskList.Items.Remove(b); });
        }

        /// <summary>Takes the task off the bar and shows its progress window.</summary>
        public void ReturenBackTask(TaskCommand aComm)
        {
            if (aComm == null) return;
            RemoveBackTask(aComm);
            aComm.Show();
        }

        private Button Find(TaskCommand aComm) { return _Control.TaskList.Items.OfType<Button>().FirstOrDefault(b => b.Tag == aComm); }
    }
}
