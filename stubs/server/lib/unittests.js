// The game server's stand-in: the rule test harness's socket, role "unittests".
//
// On connect ConnectionOpen; GetStaticData is answered as for the client; SaveUnitTest (a UnitTest:
// TestName, TestDescription, Actions) is kept in the store's unitTests, replacing one of the same
// name; GetUnitTest -> UnitTests {Tests: [...]} (raw: the harness reads it unwrapped).
'use strict';
const { toolSocket } = require('./tools');

const ROLE = 'unittests';

module.exports = function unitTests(server) {
  const { store } = server;
  toolSocket(server, ROLE);

  server.on(ROLE, 'SaveUnitTest', (ctx, test) => {
    if (!test || typeof test.TestName !== 'string' || !Array.isArray(test.Actions)) return;
    const tests = (store.unitTests || []).filter(t => t.TestName !== test.TestName);
    tests.push(test);
    store.unitTests = tests;
    store.save();
  });

  server.on(ROLE, 'GetUnitTest', ctx => ctx.emit('UnitTests', { Tests: store.unitTests || [] }));
};
