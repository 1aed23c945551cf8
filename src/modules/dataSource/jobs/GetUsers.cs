/*
 * Queued job that copies sales representatives and clients from the user web service into the
 * local repositories. runAction first upserts every representative. It then fetches users changed
 * since the stored sync point and upserts each one as a Client with its addresses, company,
 * representative and two settings. Last, it stores the sync point that getLastTime prepared in
 * nextSyncPoint. Records are matched by their service id (ApiId), so an existing row is updated
 * rather than duplicated.
 */
using torsaTo.common;
using System;

namespace torsaTo.modules.dataSource.jobs
{
    public class GetUsers : IJob
    {
        private String _message;

        private repository.UpdateSettingRepository updateSettingRepository;
        private modules.users.repository.ClientRepository clientRepository;
        private modules.users.repository.SalesRepresentativeRepository salesRepresentativeRepository;
        private services.IUserService userService;
        /// <summary>
        /// Set by getLastTime and saved at the end of runAction; it is null until getLastTime has
        /// run.
        /// </summary>
        private entity.UpdateSetting nextSyncPoint;

        public GetUsers()
        {
            // The repositories and the user service are looked up by name in Container when the
            // job is built.
            updateSettingRepository = Container.GetService<repository.UpdateSettingRepository>("UpdateSettingRepository");
            clientRepository = Container.GetService<modules.users.repository.ClientRepository>("ClientRepository");
            salesRepresentativeRepository = Container.GetService<modules.users.repository.SalesRepresentativeRepository>("SalesRepresentativeRepository");
            userService = Container.GetService<services.IUserService>("userService");
        }

        public void beforeAction()
        {
            _message = "Aktualizacja użytkowników";
        }

        public void runAction()
        {
            try
            {
                // Representatives are saved first, so their rows already exist when each client's
                // representative is looked up by ApiId below.
                updateSalesRepresentatives();
                // The new sync point is saved only after every client is saved, so a run that
                // fails partway is asked for again from the old point.
                DateTime lastTime = getLastTime();
                userService.getUsers(lastTime).ForEach(u => updateDataUser( u));              
                updateSettingRepository.save(nextSyncPoint);
            }
            catch (Exception e)
            {
                // The error text replaces the status message, and runAction itself does not throw.
                _message = e.Message;
            }
        }

        public void afterAction()
        {
        }

        public String Message
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// Returns the start of the sync window: 2000-01-01 on the first run, otherwise the stored
        /// date. The date for runAction to store is seven days before now, so each run re-reads the
        /// past week. For example, a run at noon on the 10th stores noon on the 3rd.
        /// </summary>
        private DateTime getLastTime()
        {
            DateTime time = DateTime.Parse("2000-01-01");

            entity.UpdateSetting updateSetting = updateSettingRepository.FindByUpdateSettingType(model.UpdateSettingType.Users);
            if (updateSetting == null)
            {
                updateSetting = new entity.UpdateSetting();
                updateSetting.UpdateSettingType = model.UpdateSettingType.Users;
            }
            else{
                time = updateSetting.LastDate;
            }
            updateSetting.LastDate = DateTime.Now.AddDays(-7);

            nextSyncPoint = updateSetting;

            return time;
        }

        private void updateSalesRepresentatives()
        {
            userService.getSalesRepresentative().ForEach(s => updateSalesRepresentative(s));
        }

        private void updateSalesRepresentative(webservice.users.salesRepresentative model)
        {
            modules.users.entity.SalesRepresentative entity = getSalesRepresenativeEntity(model.id);
            entity.Email = model.email;
            entity.LastName = model.surname;
            entity.Name = model.name;
            entity.Phone = model.phone;

            salesRepresentativeRepository.save(entity);
        }

        private modules.users.entity.SalesRepresentative getSalesRepresenativeEntity(long id)
        {
            // Find-or-create by ApiId: a new entity carries only ApiId until the caller fills it
            // and saves it.
            modules.users.entity.SalesRepresentative saleRepresantative = salesRepresentativeRepository.FindByApiId(id);
            if (saleRepresantative == null)
            {
                saleRepresantative = new modules.users.entity.SalesRepresentative();
                saleRepresantative.ApiId = id;
            }
            return saleRepresantative;
        }

        private void updateDataUser(webservice.users.user user)
        {
            // id, discount and level are read with .Value, which throws when they are null. That
            // ends the whole run in runAction's catch before the sync point is saved.
            webservice.users.salesRepresentative representative = userService.getSalesRepresentative(user.id.Value);
            modules.users.entity.Client client = clientRepository.FindByApiId(user.id.Value);
            if (client == null)
            {
                client = new modules.users.entity.Client();
                client.ApiId = user.id.Value;
            }
            client.Email = user.email;
            client.Discount = user.discount.Value;
            client.UserLevel = (modules.users.model.UserLevel)user.level.Value;
            // A missing added date becomes DateTime's default, 0001-01-01.
            client.Added = user.added==null?new DateTime():user.added.Value;

            // Existing address and company entities are reused and overwritten field by field; a
            // null part from the service leaves the stored one unchanged.
            if (user.address != null)
            {                
                if(client.DefaultAddress == null){
                    client.DefaultAddress = new modules.users.entity.Address();
                }
                fillAddress(user.address, client.DefaultAddress);
            }
            if (user.contactAddress != null)
            {
                if (client.ContactAddress == null)
                {
                    client.ContactAddress = new modules.users.entity.Address();
                }
                fillAddress(user.contactAddress, client.ContactAddress);
            }
            if (user.company != null)
            {
                if (client.Company == null)
                {
                    client.Company = new modules.users.entity.Company();
                }
                fillCompany(user.company, client.Company);
            }           
            // The link is set to null when the service returns no representative for this client.
            client.SalesRepresentative = representative != null ? getSalesRepresenativeEntity(representative.id) : null;

            fillSettings(client);

            clientRepository.save(client);
        }

        private void fillSettings(modules.users.entity.Client client)
        {
            // This makes two more service calls per client. OptimaCode defaults to an empty string
            // and AbroadPrice to false when missing. AbroadPrice is true only for the exact string
            // "true", so "True" gives false.
            webservice.users.userSettings setting = userService.gerUserSettings(client.ApiId, "OptimaCode");
            webservice.users.userSettings settingCurrency = userService.gerUserSettings(client.ApiId, "AbroadPrice");
            client.OptimaCode = setting == null ? "" : setting.settings;
            client.AbroadPrice = settingCurrency == null ? false : settingCurrency.settings=="true";
        }

        private void fillCompany(webservice.users.company company, modules.users.entity.Company entity)
        {
            // Null fields become empty strings, so this method never stores a null company field.
            entity.Name = company.name == null ? "" : company.name;
            entity.NIP = company.nip == null ? "" : company.nip;
            entity.KRS = company.krs == null ? "" : company.krs;
            entity.REGON = company.regon == null ? "" : company.regon;
            entity.DocumentUrl = company.document == null ? "" : company.document;

            if(company.address != null){
                if (entity.Address == null)
                {
                    entity.Address = new modules.users.entity.Address();
                }
                fillAddress(company.address, entity.Address);
            }
        }

        private void fillAddress(webservice.users.address addressApi, modules.users.entity.Address entity)
        {
            // Null fields become empty strings; forname maps to Name and postcode to Zip.
            entity.Name = addressApi.forname == null?"":addressApi.forname;
            entity.LastName = addressApi.surname == null ? "":addressApi.surname;
            entity.Street = addressApi.street == null ? "" : addressApi.street;
            entity.Flat = addressApi.flat == null ? "" : addressApi.flat;
            entity.Zip = addressApi.postcode == null ? "" : addressApi.postcode;
            entity.City = addressApi.city == null ? "" : addressApi.city;
            entity.CountryIso = addressApi.country == null ? "" : addressApi.country;
            entity.Phone = addressApi.phone == null ? "" : addressApi.phone;
        }
    }
}
