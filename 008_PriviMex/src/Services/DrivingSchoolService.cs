/*
 * Keeps driving-school data in the local database in step with the remote mobile manager service,
 * and stores the school's logo location in local settings. Both UpdateDrivingSchoolSkin overloads
 * fetch a school through IMobileMgrService and insert it through AutoscuolaRepository, throwing
 * one shared error text when the service reports an error. SaveDrivingSchoolImageUrl writes the
 * StartImageSourceKey setting that GetDrivingSchoolImageUrl reads back.
 */
using System;
using System.Threading.Tasks;
using PriviMex.Data;
using PriviMex.Model.Entities;
using PriviMex.Model.Entities.Candidate;
using PriviMex.Repository;
using PriviMex.Services.Interface;
using PriviMex.Services.MobileMgr;
using PriviMex.SettingsService;

namespace PriviMex.Services
{
    public class DrivingSchoolService
    {
        private const string UpdateDrivingSchoolErrorText = "Non è stato possibile aggiornare l'autoscuola.";

        private AutoscuolaRepository _autoscuolaRepository;
        private IMobileMgrService _mobileMgrService;

        public DrivingSchoolService(SDatabase db, IMobileMgrService mobileMgrService)
        {
            _autoscuolaRepository = new AutoscuolaRepository(db);
            _mobileMgrService = mobileMgrService;
        }

        public async Task UpdateDrivingSchoolSkin(ICandidate candidate)
        {
            // Candidates without a school skip the remote call entirely.
            if (!candidate.HasSchool())
                return;
            // This service call is synchronous; the method awaits only the database insert.
            DrivingSchoolMessageResult jsonMessageResult = _mobileMgrService.GetDrivingSchool(candidate.GetId(), candidate.GetDrivingSchoolId());

            if (jsonMessageResult.Error != (int)ResponseError.NoError)
                throw new Exception(UpdateDrivingSchoolErrorText);

            await _autoscuolaRepository.InsertAsync(jsonMessageResult.DrivingSchool);
        }

        public async Task<Autoscuola> UpdateDrivingSchoolSkin(int schoolId)
        {
            // The local copy wins: the service is contacted only when the school is not stored
            // yet, and 0 is passed as the candidate id.
            Autoscuola dbSchool = await _autoscuolaRepository.GetAsync(schoolId);
            if (dbSchool != null)
                return dbSchool;

            DrivingSchoolMessageResult jsonMessageResult = _mobileMgrService.GetDrivingSchool(0, schoolId);
            if (jsonMessageResult.Error != (int)ResponseError.NoError)
                throw new Exception(UpdateDrivingSchoolErrorText);
            await _autoscuolaRepository.InsertAsync(jsonMessageResult.DrivingSchool);
            return jsonMessageResult.DrivingSchool;
        }

        public async Task<Autoscuola> GetDrivingSchool(int drivingSchoolId)
        {
            return await _autoscuolaRepository.GetAsync(drivingSchoolId);
        }

        public async Task SaveDrivingSchoolImageUrl(ILocalSettingsService settingsService, int drivingSchoolId)
        {
            Autoscuola dbSchool = await GetDrivingSchool(drivingSchoolId);
            if (dbSchool != null && !string.IsNullOrEmpty(dbSchool.LogoUrl))
            {
                settingsService.SetString("StartImageSourceKey", dbSchool.LogoUrl);
            }
            else
            {
                // A bundled image name is stored instead when there is no school or no logo URL.
                settingsService.SetString("StartImageSourceKey", "logo_quiz_app_blu.png");
            }
        }

        public string GetDrivingSchoolImageUrl(ILocalSettingsService settingsService)
        {
            string imageUrl = settingsService.GetString("StartImageSourceKey");
            // Values without "http" are treated as local file names and resolved to a platform
            // path, while URLs pass through unchanged.
            if (!imageUrl.Contains("http"))
            {
                imageUrl = MediaService.ResolveOSImagePath(imageUrl);
            }
            return imageUrl;
        }
    }
}
