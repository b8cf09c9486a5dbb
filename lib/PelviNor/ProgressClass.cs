/*
 * Drives a ProgressForm through a list of captioned groups, marshalling each call onto the form's
 * GUI thread. The caller sets Maximum, reports progress with SetProgressValue or
 * IncreaseProgressValue, and moves on with StartNextGroup. Values beyond int range are divided by
 * LongFactor before they reach the form. When the bar reaches its maximum, or the groups run out,
 * the form is closed and the reference cleared; after that, the progress calls do nothing and
 * Maximum reads 0.
 */
using System;
using System.Windows.Forms;

using PelviNor ;

namespace PelviNor
{
  /// <summary>
  /// Shows a progress dialog for a sequence of task groups,
  /// each group with its own caption.
  /// </summary>
  public class ProgressClass
  {
    private ProgressForm ProgressDialog;
    private string[] GroupCaptions = null;
    private int CurrentGroup;

    /// <summary>
    /// Divisor applied to every incoming long value; it stays 1 unless a maximum above int.MaxValue
    /// was set.
    /// </summary>
    private int LongFactor = 1;

    public ProgressClass(string[] groupCaptions)
    {
		GroupCaptions = groupCaptions;
		// The first caption shows at once, so groupCaptions needs at least one entry; CurrentGroup
		// starts at 0 to match it.
		ProgressDialog = new ProgressForm(GroupCaptions[0]);
		// Show the form
		ProgressDialog.TopMost = true;
    
		ProgressDialog.Show();
    }


    public void StartNextGroup(int maxValue)
    {
      // We need to marshal the member variable ProgressDialog on the
      // GUI thread
      if (this.ProgressDialog == null)
      {
        return;
      }
      if (this.ProgressDialog.InvokeRequired)
      {
        Action<int> p = delegate(int max)
        {
          this.StartNextGroup(max);
        };
        this.ProgressDialog.Invoke(p, maxValue);
        return;
      }

      // With captions {A, B, C}: the first call sets the maximum and shows B, the second shows C,
      // and the third closes the form.
      if (CurrentGroup < (GroupCaptions.Length - 1))
      {
        this.ProgressDialog.Maximum = maxValue;
		ProgressDialog.Caption = GroupCaptions[++CurrentGroup];
      }
      else
      {
        if (ProgressDialog != null)
        {
          ProgressDialog.Close();
        }
        this.ProgressDialog = null;
      }
    }

    public void SetProgressValue(long current)
    {
      try
      {
        // We need to marshal the member variable ProgressDialog on the
        // GUI thread, in case we're are not the GUI thread.
        if (this.ProgressDialog != null)
        {
          if (ProgressDialog.InvokeRequired)
          {
            Action<long> p = new Action<long>(val => this.SetProgressValue(val));
            this.ProgressDialog.Invoke(p, current);
          }
          else
          {
            // Scales the absolute value; with LongFactor 10, current 1,000,000,000 becomes step
            // 100,000,000. Any negative result is passed as -1, which ProgressForm.SetStep treats
            // as full.
            int current_step = (int)((float)current / LongFactor);
            // A negative step shows the bar as complete.
            if (current_step < 0)
            {

              this.ProgressDialog.SetStep(-1, this.GroupCaptions[this.CurrentGroup]);
            }
            else
            {
              this.ProgressDialog.SetStep(current_step, this.GroupCaptions[this.CurrentGroup]);
            }
            // Pumps pending window messages so the dialog repaints when this runs on the GUI
            // thread during long work.
            System.Windows.Forms.Application.DoEvents();
            if (this.ProgressDialog.CurrentValue >= this.ProgressDialog.Maximum)
            {
              this.ProgressDialog.Close();
              this.ProgressDialog = null;
            }
          }
        }
      }
      catch (Exception e)
      {
        System.Console.WriteLine(e.Message);
      }
    }

    private void SetMaximumValue(long maximum)
    {
      if (ProgressDialog != null && ProgressDialog.InvokeRequired)
      {
        Action p = () =>
        {
          this.SetMaximumValue(maximum);
        };
        // BeginInvoke queues the call and returns, unlike Invoke in the other methods, so from a
        // worker thread the new maximum may apply after this method has returned.
        ProgressDialog.BeginInvoke(p);
        return;
      }

      if (this.ProgressDialog != null)
      {
        this.LongFactor = 1;
        if (maximum > int.MaxValue)
        {
          long max_factor = maximum;
          // Multiplies the divisor by ten until the quotient fits: maximum 5,000,000,000 gives
          // LongFactor 10 and a bar maximum of 500,000,000.
          while (max_factor >= int.MaxValue)
          {
            this.LongFactor *= 10;
            max_factor = maximum / this.LongFactor;
          }
          maximum = max_factor;
        }

        this.ProgressDialog.Maximum = (int)maximum;
      }
    }

    public void IncreaseProgressValue(long amount)
    {
      try
      {
        if (this.ProgressDialog != null)
        {
          if (ProgressDialog.InvokeRequired)
          {
            Action<long> p = IncreaseProgressValue;
            this.ProgressDialog.Invoke(p, new object[] { amount });
          }
          else
          {
            // Adds the scaled amount to the bar's current value and truncates: current 40, amount
            // 25 and LongFactor 10 give 42.
            int current_step = (int)(this.ProgressDialog.CurrentValue + (double)amount / this.LongFactor);


            // A negative step shows the bar as complete.
            if (current_step < 0)
            {

              this.ProgressDialog.SetStep(-1, this.GroupCaptions[this.CurrentGroup]);
            }
            else
            {
              this.ProgressDialog.SetStep(current_step, this.GroupCaptions[this.CurrentGroup]);
            }

            System.Windows.Forms.Application.DoEvents();
            if (this.ProgressDialog.CurrentValue >= this.ProgressDialog.Maximum)
            {
              this.ProgressDialog.Close();
              this.ProgressDialog = null;
            }
          }
        }
      }
      catch (Exception e)
      {
        System.Console.WriteLine(e.Message);
      }
    }

    public long Maximum
    {
      get
      {
        if (this.ProgressDialog == null)
        {
          return 0;
        }
        else
        {
          // Returns the bar's scaled maximum, not the long value that was set.
          return ProgressDialog.Maximum;
        }
      }
      set
      {
        this.SetMaximumValue(value);
      }
    }

    /// <summary>
    /// Close the progress bar.
    /// </summary>
    public void Close()
    {
      if (this.ProgressDialog != null)
      {
        this.ProgressDialog.Close();
      }
    }
  }
}
