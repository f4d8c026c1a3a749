/*
 * Collects the updates of the picked subscribers whose update date falls in a chosen range into
 * ToSend, keyed by subscriber. Loading the form and changing either date call UpdateControls,
 * which shows how many subscribers are picked and enables OK. Pick loads all subscribers,
 * synchronously if they are not loaded yet, and shows them in a dialog together with
 * _subscribersSelected, then refreshes the controls. OK, whose DialogResult is OK, runs
 * FillUpdatesToSend, so ToSend is filled just as the form closes.
 */
using System;
using System.Collections.Generic;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;

using System.Windows.Forms;
using DevExpress.XtraEditors;

using ZalvaRa.Options;
using ZalvaRa.UI.Localization;
using ZalvaRa.DomainLogic.DomainModel;

using Evderen.PExplorer.Collections;

namespace ZalvaRa.UI.Forms
{
	public partial class ResendUpdateForm : XtraForm
	{
		List<SubscriberArtifact> _subscribersSelected = new List<SubscriberArtifact>();
		List<SubscriberArtifact> _subscribers = new List<SubscriberArtifact>();

		/// <summary>
		/// Gets a key only for a subscriber with at least one matching update, so a subscriber with
		/// none is absent rather than mapped to an empty list.
		/// </summary>
		public Dictionary<SubscriberArtifact, List<UpdateArtifact>> ToSend =
			new Dictionary<SubscriberArtifact, List<UpdateArtifact>>();
		private DevExpress.XtraEditors.DateEdit _dateEditFrom;
		private DevExpress.XtraEditors.DateEdit _dateEditTo;
		private DevExpress.XtraEditors.SimpleButton _simpleButtonCancel;
		private DevExpress.XtraEditors.SimpleButton _simpleButtonOk;
		private DevExpress.XtraEditors.LabelControl _labelControlFrom;
		private DevExpress.XtraEditors.LabelControl _labelControlTo;
		private DevExpress.XtraEditors.SimpleButton _simpleButtonPick;
		private DevExpress.XtraEditors.GroupControl _groupControlUpdates;
		private DevExpress.XtraEditors.LabelControl _labelControl1;
		private DevExpress.XtraEditors.TextEdit _textEditSubscribers;
		private DevExpress.XtraEditors.CheckEdit _checkEditFullPeriod;

		public ResendUpdateForm()
		{
			InitializeComponent();
		}

		private void ResendUpdateForm_Load(object x, EventArgs y)
		{
			UpdateControls();
		}

		private void _simpleButtonPick_Click(object x, EventArgs y)
		{
			PickSubscribers();
		}

		private void _dateEditTo_EditValueChanged(object x, EventArgs y)
		{
			UpdateControls();
		}

		private void _dateEditFrom_EditValueChanged(object x, EventArgs y)
		{
			UpdateControls();
		}

		private void _simpleButtonOk_Click(object x, EventArgs y)
		{
			FillUpdatesToSend();
		}

		private void PickSubscribers()
		{
			_subscribers.Clear();

			// Loading before the loop lets Artifacts hold the full subscriber list.
			if (!SearchArtifact.GetAllSubscribers.Result.IsLoaded)
				SearchArtifact.GetAllSubscribers.Result.StartLoadingSync();

			foreach (Artifact subscriber in SearchArtifact.GetAllSubscribers.Result.Artifacts)
			{
				_subscribers.Add(subscriber as SubscriberArtifact);
			}

			PickSubscriberForm form = new PickSubscriberForm();
			form.SelectedSubscribers = _subscribersSelected;
			form.SelectableSubscribers = _subscribers;
			form.ShowDialog();

			UpdateControls();
		}

		private void UpdateControls()
		{
			this._textEditSubscribers.Text = _subscribersSelected.Count.ToString();

			// OK is enabled only when subscribers are picked and both dates are set, From not after
			// To. This keeps the DateTime casts in FillUpdatesToSend from failing on null.
			this._simpleButtonOk.Enabled =
				_subscribersSelected.Count > 0 &&
					_dateEditTo.EditValue != null &&
					_dateEditFrom.EditValue != null &&
					(DateTime) _dateEditFrom.EditValue <= (DateTime) _dateEditTo.EditValue;
		}

		private void FillUpdatesToSend()
		{
			bool fp = this._checkEditFullPeriod.Checked;

			DateTime from = (DateTime) _dateEditFrom.EditValue;
			DateTime to = (DateTime) _dateEditTo.EditValue;

			// Unless the full-period box is checked, times of day are widened to whole days: a
			// From of 14:30 becomes 00:00:00 that day, and a To of 08:00 becomes 23:59:59 that
			// day. When checked, the exact picked times are the bounds.
			if (!fp)
			{
				from = new DateTime(from.Year, from.Month, from.Day, 0, 0, 0);
				to = new DateTime(to.Year, to.Month, to.Day, 23, 59, 59);
			}

			foreach (var subs in _subscribersSelected)
			{
				// The subscriber's updates (the table has no status: an update with its UpdateDate
				// set counts as sent on that date).
				var col = (ArtifactCollection) subs["updates"];
				if (!col.IsLoaded) col.StartLoadingSync();
				// Both bounds are inclusive, and an update with no update date is skipped.
				var ups =
					PLinq.Where(col.Artifacts,
						up =>
							(up as UpdateArtifact)["updatedate"] != null &&
								(DateTime) up["updatedate"] <= to && (DateTime) up["updatedate"] >= from);

				foreach (var up in ups)
				{
					// The list is created on the first matching update of this subscriber.
					if (!ToSend.ContainsKey(subs)) ToSend[subs] = new List<UpdateArtifact>();
					ToSend[subs].Add(up as UpdateArtifact);
				}
			}
		}

		private void _groupControlUpdates_Paint(object x, PaintEventArgs y)
		{
		}
	}
}
