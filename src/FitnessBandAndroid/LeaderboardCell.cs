/*
 * Renders one leaderboard row from a LeaderboardItemViewModel, either as an empty-state message or
 * as a ranked user with name, last-updated text, rank badge or ordinal, and profile picture.
 * UpdateAsync stores the view model and picks the layout by IsEmpty. The filled path sets the text
 * views and chooses between rank image and rank text. It then awaits the ProfileImageHelper that
 * Initialize built around the profile cache and the image view.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using Android.Text;
using Android.Views;

using bellalio;
using FitnessBandCore;
using Vernacular;

namespace FitnessBandAndroid {
	public class LeaderboardCell : RelativeLayout {

        private RelativeLayout cell;
        private ImageView profileImageView;
        private ProximaTextView name;
        private ProximaTextView lastUpdated;
        private ImageView placeImage;
        private ProximaTextView placetxt;
        private ProximaTextView noInfo;
        /// <summary>
        /// Belongs to the latest filled update; each new filled update cancels the previous source
        /// before replacing it.
        /// </summary>
        private CancellationTokenSource _cancelTokenSource = null;
        private ProfileImageHelper _profileImageHelper;
        private ProfileImageCache _profileCache;
        private LeaderboardItemViewModel _viewModel;

        public LeaderboardCell(Context context, ProfileImageCache profileCache) : base(context) {
            _profileCache = profileCache;
            Initialize();
        }
        /// <summary>
        /// The constructors used from XML leave _profileCache null when Initialize builds the image
        /// helper.
        /// </summary>
        public LeaderboardCell(Context context, IAttributeSet attrs) : base(context, attrs) {
            Initialize();
        }
        public LeaderboardCell(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
            Initialize();
        }

        private void Initialize() {
            // Inflating into this view makes the lookups below search the inflated children.
            View.Inflate (this.Context, Resource.Layout.LeaderboardsCell, this);

            cell = FindViewById<RelativeLayout>(Resource.Id.list_cell);
            profileImageView = FindViewById<ImageView> (Resource.Id.profileImage);
            name = FindViewById<ProximaTextView> (Resource.Id.nameLabel);
            lastUpdated = FindViewById<ProximaTextView> (Resource.Id.textView);
            placeImage = FindViewById<ImageView> (Resource.Id.imageView);
            placetxt = FindViewById<ProximaTextView> (Resource.Id.placeTxt);
            noInfo = FindViewById<ProximaTextView> (Resource.Id.info);

            this._profileImageHelper = new ProfileImageHelper(this._profileCache, new CrossImageView(this.profileImageView), new CrossImage(Resource.Drawable.default_profile_icon, this.Resources));
        }
        
        /// <summary>
        /// async void, so callers cannot wait for the profile picture, which may be set after this
        /// returns.
        /// </summary>
        public async void UpdateAsync(LeaderboardItemViewModel viewModel) {

            this._viewModel = viewModel;

			if (this._viewModel.IsEmpty) {
				this.DisplayEmptyCell();
			} else {
				await this.DisplayLeaderBoardCell();
			}
        }

        private async Task DisplayLeaderBoardCell() {

            // check for cancelToken
            if (_cancelTokenSource != null) {
                _cancelTokenSource.Cancel();
            }

            _cancelTokenSource = new CancellationTokenSource();

            noInfo.Visibility = Android.Views.ViewStates.Gone;
            name.Text = _viewModel.Name;
            name.SetTextColor(CrossColor.TableTextColor.Color);
            lastUpdated.TextFormatted = _viewModel.LastUpdated.attrStr;
            lastUpdated.SetTextColor(CrossColor.TableSubTextColor.Color);

            int rank = _viewModel.Rank;
            var image = this._viewModel.RankImageForRank(rank);

            // A rank image wins over the ordinal text; the text is made Invisible, not Gone, so it
            // keeps its space in the layout.
            if (image != null) {
                // The view model's image object must be a BitmapDrawable for this cast.
                placeImage.SetImageDrawable((BitmapDrawable)image);
                placeImage.Visibility = Android.Views.ViewStates.Visible;
                placetxt.Visibility = Android.Views.ViewStates.Invisible;
            } else {
                placetxt.Visibility = Android.Views.ViewStates.Visible;
                placeImage.Visibility = Android.Views.ViewStates.Gone;
                // Ranks without an image show text from ConvertCardinalNumberToOrdinalString
                // instead.
                placetxt.Text = StringUtils.ConvertCardinalNumberToOrdinalString (rank);
                placetxt.SetTextColor(CrossColor.TableTextColor.Color);
            }

            await this._profileImageHelper.SetImageFromUserId(this._viewModel.UserId);
        }

        /// <summary>
        /// Shows the default picture first, then swaps in the fetched one only if it is non-null
        /// and the token was not cancelled; a cancellation exception is swallowed, so the default
        /// stays.
        /// </summary>
        private async Task UpdateProfileImage(CancellationToken ct) {

            // set default image
            var defaultImage = this._viewModel.DefaultProfileImage;
            this.profileImageView.SetImageDrawable ((BitmapDrawable)defaultImage);

            try {
                var image = await this._viewModel.GetProfilePictureAsync(ct);

                if (image != null && !ct.IsCancellationRequested) {
                    this.profileImageView.SetImageDrawable ((BitmapDrawable)image);
                }
            }
            catch(OperationCanceledException) {
            }

        }

        /// <summary>
        /// Hides every row view except the message and paints the cell background a fixed named
        /// colour.
        /// </summary>
        private void DisplayEmptyCell() {
            profileImageView.Visibility = Android.Views.ViewStates.Gone;
            name.Visibility = Android.Views.ViewStates.Gone;
            lastUpdated.Visibility = Android.Views.ViewStates.Gone;
            placeImage.Visibility = Android.Views.ViewStates.Gone;
            placetxt.Visibility = Android.Views.ViewStates.Gone;
            noInfo.Visibility = Android.Views.ViewStates.Visible;

			this.cell.SetBackgroundColor (CrossColor.NamedEBEBEB);
            noInfo.Text = this._viewModel.EmptyInformation;
            noInfo.SetTextColor(CrossColor.TableTextColor.Color);
        }
	}
}
